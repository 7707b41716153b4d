-- Stand-in for the CRM's database: the tables, view and schema rows that the add-in and the host stand-in
-- use, with five sample addresses. Running it again resets the database to this state.
DROP VIEW IF EXISTS ADDRESSVIEW;
DROP TABLE IF EXISTS KEYWORDLINKS, KEYWORDS, KEYWORDCONTAINERS, CONTACTS, CALLBACKS, ADDRESSES, SCHEMA_FIELDS, SCHEMA_TABLES;

CREATE TABLE ADDRESSES (
    ID serial PRIMARY KEY,
    GUID uuid,
    COMPANY varchar(100),
    FIRSTNAME varchar(50),
    LASTNAME varchar(50),
    BRIEFANREDE varchar(100),
    EMAIL1 varchar(100),
    EMAIL2 varchar(100),
    NEWSLETTER integer NOT NULL DEFAULT 1,
    YESNO1 boolean NOT NULL DEFAULT false,
    DATE1 timestamp
);

-- The addresses as the CRM shows them: the Newsletter number reads "Ja" or "Nein".
CREATE VIEW ADDRESSVIEW AS
    SELECT ID, GUID, COMPANY, FIRSTNAME, LASTNAME, BRIEFANREDE, EMAIL1, EMAIL2,
           CASE WHEN NEWSLETTER = 0 THEN 'Nein' ELSE 'Ja' END AS NEWSLETTER, YESNO1, DATE1
    FROM ADDRESSES;

CREATE TABLE CONTACTS (
    ID serial PRIMARY KEY,
    SUPERID integer REFERENCES ADDRESSES (ID),
    ART varchar(10),
    NOTES0 text,
    CREATEDBY varchar(30),
    DATECREATE timestamp
);

-- A free table: callback requests.
CREATE TABLE CALLBACKS (
    ID serial PRIMARY KEY,
    EMAIL varchar(100),
    COMPANY varchar(100),
    LASTNAME varchar(50),
    CALLDATE timestamp
);

CREATE TABLE KEYWORDCONTAINERS (ID serial PRIMARY KEY, NAME varchar(100) NOT NULL, TABLEID integer NOT NULL);
CREATE TABLE KEYWORDS (
    ID serial PRIMARY KEY,
    NAME varchar(100) NOT NULL,
    PARENTID integer REFERENCES KEYWORDS (ID),
    CONTAINERID integer NOT NULL REFERENCES KEYWORDCONTAINERS (ID),
    TABLEID integer NOT NULL
);
CREATE TABLE KEYWORDLINKS (
    KEYWORDID integer REFERENCES KEYWORDS (ID),
    RECORDID integer NOT NULL,
    TABLEID integer NOT NULL,
    PRIMARY KEY (KEYWORDID, RECORDID)
);

-- The schema as the CRM describes it. TABLETYPE: 0 main, 1 additional, 2 free table.
-- FIELDTYPE: 0 text, 1 number, 2 yes/no, 3 date, 4 GUID. MEMBERSHIP: 1 e-mail, 2 is e-mail.
-- MEMBERSHIPEXT: 1 no e-mail news, 2 blocks e-mail activation.
CREATE TABLE SCHEMA_TABLES (ID integer PRIMARY KEY, PARENTID integer, LOGICALNAME varchar(50), DISPLAYNAME varchar(100), TABLETYPE integer);
CREATE TABLE SCHEMA_FIELDS (
    ID serial PRIMARY KEY,
    TABLEID integer REFERENCES SCHEMA_TABLES (ID),
    LOGICALNAME varchar(50),
    DISPLAYNAME varchar(100),
    FIELDTYPE integer NOT NULL DEFAULT 0,
    MEMBERSHIP integer NOT NULL DEFAULT 0,
    MEMBERSHIPEXT integer NOT NULL DEFAULT 0
);

INSERT INTO SCHEMA_TABLES VALUES
    (1, NULL, 'ADDRESSES', 'Adressen', 0),
    (2, 1, 'CONTACTS', 'Kontakte', 1),
    (3, NULL, 'CALLBACKS', 'Rückrufe', 2);

INSERT INTO SCHEMA_FIELDS (TABLEID, LOGICALNAME, DISPLAYNAME, FIELDTYPE, MEMBERSHIP, MEMBERSHIPEXT) VALUES
    (1, 'ID', 'ID', 1, 0, 0),
    (1, 'GUID', 'GUID', 4, 0, 0),
    (1, 'COMPANY', 'Company', 0, 0, 0),
    (1, 'FIRSTNAME', 'Vorname', 0, 0, 0),
    (1, 'LASTNAME', 'Nachname', 0, 0, 0),
    (1, 'BRIEFANREDE', 'Briefanrede', 0, 0, 0),
    (1, 'EMAIL1', 'E-Mail', 0, 3, 0),
    (1, 'EMAIL2', 'E-Mail 2', 0, 3, 0),
    (1, 'NEWSLETTER', 'Newsletter', 0, 0, 0),
    (1, 'YESNO1', 'Keine E-Mail-Werbung', 2, 0, 3),
    (1, 'DATE1', 'Anmeldedatum', 3, 0, 0),
    (2, 'ID', 'ID', 1, 0, 0),
    (2, 'SUPERID', 'Adresse', 1, 0, 0),
    (2, 'ART', 'Art', 0, 0, 0),
    (2, 'NOTES0', 'Notiz', 0, 0, 0),
    (2, 'CREATEDBY', 'Erstellt von', 0, 0, 0),
    (2, 'DATECREATE', 'Erstellt am', 3, 0, 0),
    (3, 'ID', 'ID', 1, 0, 0),
    (3, 'EMAIL', 'E-Mail', 0, 3, 0),
    (3, 'COMPANY', 'Firma', 0, 0, 0),
    (3, 'LASTNAME', 'Nachname', 0, 0, 0),
    (3, 'CALLDATE', 'Rückruf am', 3, 0, 0);

INSERT INTO KEYWORDCONTAINERS (NAME, TABLEID) VALUES ('System', 1);

INSERT INTO ADDRESSES (GUID, COMPANY, FIRSTNAME, LASTNAME, BRIEFANREDE, EMAIL1, EMAIL2, NEWSLETTER, YESNO1) VALUES
    ('6f1c3a52-1d0e-4a8e-9a55-0c1f4e2b7a01', 'Berger Bau GmbH', 'Anna', 'Berger', 'Sehr geehrte Frau Berger', 'anna.berger@example.com', 'info@berger-bau.example.com', 1, false),
    ('6f1c3a52-1d0e-4a8e-9a55-0c1f4e2b7a02', 'Schulz & Partner', 'Bernd', 'Schulz', 'Sehr geehrter Herr Schulz', 'bernd.schulz@example.com', NULL, 1, false),
    ('6f1c3a52-1d0e-4a8e-9a55-0c1f4e2b7a03', 'Wagner Design', 'Claudia', 'Wagner', 'Sehr geehrte Frau Wagner', 'claudia.wagner@example.com', NULL, 1, false),
    ('6f1c3a52-1d0e-4a8e-9a55-0c1f4e2b7a04', 'Koch Logistik AG', 'Dieter', 'Koch', 'Sehr geehrter Herr Koch', 'dieter.koch@example.com', NULL, 0, true),
    ('6f1c3a52-1d0e-4a8e-9a55-0c1f4e2b7a05', 'Richter Consulting', 'Eva', 'Richter', 'Sehr geehrte Frau Richter', NULL, 'eva.richter@example.com', 1, false);
