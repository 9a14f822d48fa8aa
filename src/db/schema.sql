-- The tables and the procedure that the program's SQL names (SQL Server, T-SQL).
CREATE TABLE Branch (
    Id int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL
);

CREATE TABLE DeviceLog (
    PersonalId int NOT NULL,
    VerifyMode int NOT NULL,
    InOutMode int NOT NULL,
    SignInDate varchar(10) NOT NULL,
    SignInTime varchar(8) NOT NULL,
    BranchId int NOT NULL,
    IpAddress varchar(15) NOT NULL,
    SignInDateTime datetime NOT NULL
);

CREATE TABLE Attendance (
    Date date NOT NULL
);
GO

-- The latest punch stored for a device; NULL when there is none.
CREATE PROCEDURE GetMaxAttendanceDate @IpAddress varchar(15), @BranchId int
AS
SELECT MAX(SignInDateTime) FROM DeviceLog WHERE IpAddress = @IpAddress AND BranchId = @BranchId
GO
