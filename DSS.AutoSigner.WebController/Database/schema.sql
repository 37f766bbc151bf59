-- Схема базы данных МАП (MariaDB)
CREATE TABLE IF NOT EXISTS Configuration (
    Name VARCHAR(100) NOT NULL PRIMARY KEY,
    Value LONGTEXT NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Users (
    Id VARCHAR(64) NOT NULL PRIMARY KEY,
    Login VARCHAR(256) NOT NULL,
    UserGroups TEXT NULL,
    UserRoles TEXT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Certificates (
    Id INT NOT NULL PRIMARY KEY,
    UserId VARCHAR(64) NOT NULL,
    RawCertificate LONGTEXT NOT NULL,
    AdditionalInfo TEXT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Tasks (
    Id VARCHAR(64) NOT NULL PRIMARY KEY,
    Payload LONGTEXT NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Jobs (
    Id VARCHAR(64) NOT NULL PRIMARY KEY,
    JobName VARCHAR(256) NOT NULL,
    JobType VARCHAR(32) NOT NULL,
    State VARCHAR(32) NOT NULL,
    TaskId VARCHAR(64) NULL,
    CreationTime DATETIME(6) NOT NULL,
    LastStartTime DATETIME(6) NULL,
    InFolderPath VARCHAR(1024) NOT NULL,
    OutFolderPath VARCHAR(1024) NOT NULL,
    ErrFolderPath VARCHAR(1024) NOT NULL,
    UserCount INT NOT NULL,
    JobParams LONGTEXT NOT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Statistics (
    Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    JobId VARCHAR(64) NOT NULL,
    JobType VARCHAR(32) NOT NULL,
    UserId VARCHAR(64) NULL,
    CertId VARCHAR(64) NULL,
    FilePath VARCHAR(1024) NOT NULL,
    SuccessAction BOOLEAN NOT NULL,
    Time DATETIME(6) NOT NULL
) DEFAULT CHARSET=utf8mb4;

-- Конфигурация по умолчанию, необходимая для запуска службы
INSERT IGNORE INTO Configuration (Name, Value) VALUES
    ('AsmConfiguration', '{"AsmDbResponseTime":"00:00:10","UserSessionTimeout":"00:30:00","JobStopTimeOut":"00:00:30","FileLockedTimeOut":"00:00:10"}'),
    ('DssConfiguration', '{"DssHostName":"localhost","SsAppName":"SignServer","StsAppName":"STS","OauthClientId":"autosigner"}'),
    ('WebSsoConfiguration', '{}');
