-- The tables of the business objects; columns are named like the properties.
CREATE TABLE PMX_EXTENSION_TYPE ( Code VARCHAR(50) PRIMARY KEY, Name VARCHAR(254), InterfaceType VARCHAR(254) );
CREATE TABLE PMX_EXTENSION ( Code VARCHAR(50) PRIMARY KEY, Name VARCHAR(254), ExtensionTypeCode VARCHAR(50), Type VARCHAR(254) );
CREATE TABLE PMX_PROPERTY ( Code VARCHAR(50) PRIMARY KEY, Name VARCHAR(254), ExtensionTypeCode VARCHAR(50), ExtensionCode VARCHAR(50) );
CREATE TABLE PMX_EXTENSION_PARAMETER ( Code VARCHAR(50) PRIMARY KEY, Name VARCHAR(254), ExtensionCode VARCHAR(50), ConvertorCode VARCHAR(50),
	GeneralParameterCode VARCHAR(50), DefaultValue VARCHAR(254), Sequence INT NOT NULL );
CREATE TABLE PMX_PARAMETER_VALID_VALUES ( ParameterCode VARCHAR(50), ParameterValidValue VARCHAR(50), ParameterValidValueDescription VARCHAR(254),
	PRIMARY KEY ( ParameterCode, ParameterValidValue ) );
