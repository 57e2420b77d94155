CREATE TABLE EventLog (Time DATETIME, Description NVARCHAR(200), Flag INT);
CREATE TABLE ErrorLog (Time DATETIME, Description NVARCHAR(200));
CREATE TABLE UnitLog (Time DATETIME, PumpNo INT, SalePrice FLOAT(53), Volume FLOAT(53), Amount FLOAT(53), trace INT, status INT, AYDate INT);
CREATE TABLE TankLog (Time DATETIME, TankNo INT, WaterLevel FLOAT(53), TotalLevel FLOAT(53), WaterVolume FLOAT(53), TotalVolume FLOAT(53), Temperature FLOAT(53), TankEmpty FLOAT(53), Type NVARCHAR(10));
CREATE TABLE TotalLog (Time DATETIME, PumpNo INT, AYDate INT, TotalVolume FLOAT(53));
CREATE TABLE PosLog (Time DATETIME, PumpId INT, Description NVARCHAR(200));
