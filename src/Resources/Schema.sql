-- The tables of the luminaire database that the data sheets read.
CREATE TABLE ManufacturerInfo (LangID INTEGER NOT NULL, Name TEXT, Adress TEXT, Mail TEXT, Url TEXT, Logo BLOB);
CREATE TABLE ArticleLampSearch (ArticleID INTEGER NOT NULL, LampID INTEGER NOT NULL, StandardEquipment INTEGER NOT NULL);
CREATE TABLE DatabaseVersion (Version TEXT NOT NULL);
-- Luminous intensity by C-plane (0, 90, 180, 270) and gamma angle (0 to 180 degrees).
CREATE TABLE Photometry (PhotometryID INTEGER NOT NULL, CPlane INTEGER NOT NULL, Gamma REAL NOT NULL, Intensity REAL NOT NULL);
