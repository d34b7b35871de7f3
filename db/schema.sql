-- The student manager's database (T-SQL). The SQL Server stand-in (stubs/SqlServer) runs it on a new database file.
CREATE TABLE Admin (
	CID int IDENTITY(1,1) PRIMARY KEY,
	username nvarchar(50) NOT NULL,
	password nvarchar(50) NOT NULL
);
INSERT INTO Admin (username, password) VALUES ('admin', 'admin');

CREATE TABLE StudentInfo (
	CID int IDENTITY(1,1) PRIMARY KEY,
	StudentID nvarchar(50) NOT NULL,
	SPassword nvarchar(50),
	CollegeID nvarchar(50),
	StudentName nvarchar(50),
	Sex nvarchar(10),
	birthday nvarchar(50),
	Jiguan nvarchar(100),
	HkAddress nvarchar(200),
	Phone nvarchar(50),
	Shouji nvarchar(50),
	Beizhu nvarchar(4000),
	Img nvarchar(200),
	isbaoming int DEFAULT 0
);

CREATE TABLE StudentScore (
	CID int IDENTITY(1,1) PRIMARY KEY,
	StudentID nvarchar(50),
	Score float
);

CREATE TABLE ShouFei (
	CID int IDENTITY(1,1) PRIMARY KEY,
	StudentID nvarchar(50),
	jine money
);
