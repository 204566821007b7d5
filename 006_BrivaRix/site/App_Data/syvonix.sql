-- The product's database for 006_BrivaRix (SQLite). Ids that the code casts with (int) are INT.
-- Users' passwords are stored as their MD5 hash; dates are OLE automation dates (days since 1899-12-30).

CREATE TABLE AV_Groups (GroupId INT PRIMARY KEY, GroupName TEXT, LicenceExpiration REAL DEFAULT 0);
INSERT INTO AV_Groups VALUES (1, 'Analysts', 0);
INSERT INTO AV_Groups VALUES (2, 'Former clients', 40179);

CREATE TABLE AV_Rights (RightId INT PRIMARY KEY, RightName TEXT);
INSERT INTO AV_Rights VALUES (1, 'Analyst');
INSERT INTO AV_Rights VALUES (2, 'Password renewed monthly');
CREATE TABLE AV_RightAuthentications (RightId INT, RuleName TEXT, MaxUnits INT);
INSERT INTO AV_RightAuthentications VALUES (1, 'PasswordExpiration', 0);
INSERT INTO AV_RightAuthentications VALUES (2, 'PasswordExpiration', 30);

CREATE TABLE AV_Users (UserId INT PRIMARY KEY, UserName TEXT, UserLogin TEXT, UserPassword TEXT, UserEmail TEXT,
  GroupId INT, RightId INT, IsDisabled INT DEFAULT 0, IsDeleted INT DEFAULT 0, DateOfPasswordChange REAL DEFAULT 0, AuthenticityToken TEXT);
INSERT INTO AV_Users VALUES (1, 'Ana Lyst', 'analyst', 'd6cb2342e44efb6dd628276f36da2359', 'analyst@example.com', 1, 1, 0, 0, 40179, NULL);
INSERT INTO AV_Users VALUES (2, 'Ex Client', 'expired', '60bd8ed7a768e8bd6925beb0a691aadb', 'client@example.com', 2, 1, 0, 0, 40179, NULL);
INSERT INTO AV_Users VALUES (3, 'Old Password', 'oldpwd', '4546d4aa7f62f01a833a7abe354030e7', 'old@example.com', 1, 2, 0, 0, 40179, NULL);
INSERT INTO AV_Users VALUES (4, 'Gone Away', 'disabled', '69a849d3e3e264c89f272a9eae2d3c26', 'gone@example.com', 1, 1, 1, 0, 40179, NULL);
-- A user whose own authenticity token lets a page query without logging in.
INSERT INTO AV_Users VALUES (5, 'Intranet page', 'intranet', '69a849d3e3e264c89f272a9eae2d3c26', 'intranet@example.com', 1, 1, 0, 0, 40179, 'intranet-5f2c9a71');

-- DataSourceType 0: database, 1: file gathered in waves. CaptionInProfile/InTree 0: code, 1: short, 2: long.
CREATE TABLE AV_Surveys (SurveyId INT PRIMARY KEY, SurveyName TEXT, SurveyDescription TEXT, IsDeleted INT DEFAULT 0,
  DataSourceType INT DEFAULT 0, DefaultLanguageId INT DEFAULT 0, CaptionInProfile INT DEFAULT 1, CaptionInTree INT DEFAULT 1);
INSERT INTO AV_Surveys VALUES (1, 'Brands', 'Brand preference and awareness', 0, 1, 2057, 1, 1);
INSERT INTO AV_Surveys VALUES (2, 'Transport', 'How people travel to work', 0, 0, 2057, 0, 2);
INSERT INTO AV_Surveys VALUES (3, 'Old poll', 'Deleted survey', 1, 0, 2057, 1, 1);

CREATE TABLE AV_SurveyUserSettings (SurveyId INT, UserId INT, LanguageId INT, PackageId INT DEFAULT 0, WaveIds TEXT DEFAULT '');
CREATE TABLE AV_Survey_Packages (PackageId INT PRIMARY KEY, SurveyId INT, PackageName TEXT, HiddenQuestions TEXT DEFAULT '');

-- QuestionType 0: chapter, 1: single, 2: multiple, 3: numeric, 4: open, 5: date. ParentId 0: top of the tree.
CREATE TABLE AV_Survey_Questions (QuestionId INT PRIMARY KEY, SurveyId INT, ParentId INT DEFAULT 0, Shortcut TEXT,
  ShortCaption TEXT, LongCaption TEXT, QuestionType INT, LevelId INT DEFAULT 0, Position INT);
INSERT INTO AV_Survey_Questions VALUES (1, 1, 0, 'profile', 'Profile', 'About you', 0, 0, 1);
INSERT INTO AV_Survey_Questions VALUES (2, 1, 1, 'gender', 'Gender', 'Are you a man or a woman?', 1, 0, 2);
INSERT INTO AV_Survey_Questions VALUES (3, 1, 1, 'age', 'Age group', 'How old are you?', 1, 0, 3);
INSERT INTO AV_Survey_Questions VALUES (4, 1, 0, 'brand', 'Preferred brand', 'Which brand do you prefer?', 1, 0, 4);
INSERT INTO AV_Survey_Questions VALUES (5, 1, 0, 'aware', 'Brands known', 'Which brands do you know?', 2, 1, 5);
INSERT INTO AV_Survey_Questions VALUES (6, 1, 0, 'comment', 'Comment', 'Anything to add?', 4, 0, 6);
INSERT INTO AV_Survey_Questions VALUES (7, 2, 0, 'mode', 'Usual transport', 'How do you usually travel to work?', 1, 0, 1);
INSERT INTO AV_Survey_Questions VALUES (8, 2, 0, 'city', 'City', 'Where do you live?', 1, 0, 2);

CREATE TABLE AV_Survey_Responses (ResponseId INT PRIMARY KEY, QuestionId INT, EntryCode TEXT, Caption TEXT, Position INT);
INSERT INTO AV_Survey_Responses VALUES (1, 2, '1', 'Man', 1);
INSERT INTO AV_Survey_Responses VALUES (2, 2, '2', 'Woman', 2);
INSERT INTO AV_Survey_Responses VALUES (3, 3, '1', '18-34', 1);
INSERT INTO AV_Survey_Responses VALUES (4, 3, '2', '35-54', 2);
INSERT INTO AV_Survey_Responses VALUES (5, 3, '3', '55 and over', 3);
INSERT INTO AV_Survey_Responses VALUES (6, 4, '1', 'Alpha', 1);
INSERT INTO AV_Survey_Responses VALUES (7, 4, '2', 'Beta', 2);
INSERT INTO AV_Survey_Responses VALUES (8, 4, '3', 'Gamma', 3);
INSERT INTO AV_Survey_Responses VALUES (9, 5, '1', 'Alpha', 1);
INSERT INTO AV_Survey_Responses VALUES (10, 5, '2', 'Beta', 2);
INSERT INTO AV_Survey_Responses VALUES (11, 5, '3', 'Gamma', 3);
INSERT INTO AV_Survey_Responses VALUES (12, 7, '1', 'Car', 1);
INSERT INTO AV_Survey_Responses VALUES (13, 7, '2', 'Bus', 2);
INSERT INTO AV_Survey_Responses VALUES (14, 7, '3', 'Bike', 3);
INSERT INTO AV_Survey_Responses VALUES (15, 8, '1', 'North', 1);
INSERT INTO AV_Survey_Responses VALUES (16, 8, '2', 'South', 2);

CREATE TABLE AV_Survey_Waves (WaveId INT PRIMARY KEY, SurveyId INT, WaveName TEXT);
INSERT INTO AV_Survey_Waves VALUES (1, 1, 'Spring');
INSERT INTO AV_Survey_Waves VALUES (2, 1, 'Autumn');

CREATE TABLE AV_Survey_Levels (LevelId INT PRIMARY KEY, SurveyId INT, Caption TEXT);
INSERT INTO AV_Survey_Levels VALUES (1, 1, 'Brands loop');

-- The interviews and their answers: a closed question's answer is the entry code of a response, one row each.
CREATE TABLE AV_Survey_Interviews (InterviewId INT PRIMARY KEY, SurveyId INT, WaveId INT DEFAULT 0);
CREATE TABLE AV_Survey_Answers (InterviewId INT, QuestionId INT, Value TEXT);
INSERT INTO AV_Survey_Interviews VALUES (1, 1, 1);
INSERT INTO AV_Survey_Interviews VALUES (2, 1, 1);
INSERT INTO AV_Survey_Interviews VALUES (3, 1, 1);
INSERT INTO AV_Survey_Interviews VALUES (4, 1, 1);
INSERT INTO AV_Survey_Interviews VALUES (5, 1, 1);
INSERT INTO AV_Survey_Interviews VALUES (6, 1, 2);
INSERT INTO AV_Survey_Interviews VALUES (7, 1, 2);
INSERT INTO AV_Survey_Interviews VALUES (8, 1, 2);
INSERT INTO AV_Survey_Interviews VALUES (9, 1, 2);
INSERT INTO AV_Survey_Interviews VALUES (10, 1, 2);
INSERT INTO AV_Survey_Interviews VALUES (11, 2, 0);
INSERT INTO AV_Survey_Interviews VALUES (12, 2, 0);
INSERT INTO AV_Survey_Interviews VALUES (13, 2, 0);
INSERT INTO AV_Survey_Interviews VALUES (14, 2, 0);
INSERT INTO AV_Survey_Interviews VALUES (15, 2, 0);
INSERT INTO AV_Survey_Interviews VALUES (16, 2, 0);
-- gender (2)
INSERT INTO AV_Survey_Answers VALUES (1, 2, '1'), (2, 2, '2'), (3, 2, '1'), (4, 2, '2'), (5, 2, '1'), (6, 2, '2'), (7, 2, '1'), (8, 2, '2'), (9, 2, '2'), (10, 2, '1');
-- age (3)
INSERT INTO AV_Survey_Answers VALUES (1, 3, '1'), (2, 3, '1'), (3, 3, '2'), (4, 3, '3'), (5, 3, '2'), (6, 3, '2'), (7, 3, '3'), (8, 3, '1'), (9, 3, '2'), (10, 3, '1');
-- brand (4)
INSERT INTO AV_Survey_Answers VALUES (1, 4, '1'), (2, 4, '2'), (3, 4, '1'), (4, 4, '3'), (5, 4, '2'), (6, 4, '1'), (7, 4, '2'), (8, 4, '1'), (9, 4, '3'), (10, 4, '1');
-- aware (5), several responses each
INSERT INTO AV_Survey_Answers VALUES (1, 5, '1'), (1, 5, '2'), (2, 5, '2'), (3, 5, '1'), (3, 5, '3'), (4, 5, '3'), (5, 5, '1'), (5, 5, '2'), (5, 5, '3'),
  (6, 5, '1'), (7, 5, '2'), (8, 5, '1'), (8, 5, '2'), (9, 5, '3'), (10, 5, '1');
-- comment (6)
INSERT INTO AV_Survey_Answers VALUES (1, 6, 'Alpha is fine'), (4, 6, 'Too expensive'), (9, 6, 'No opinion');
-- mode (7), city (8)
INSERT INTO AV_Survey_Answers VALUES (11, 7, '1'), (12, 7, '2'), (13, 7, '1'), (14, 7, '3'), (15, 7, '2'), (16, 7, '1');
INSERT INTO AV_Survey_Answers VALUES (11, 8, '1'), (12, 8, '1'), (13, 8, '2'), (14, 8, '2'), (15, 8, '1'), (16, 8, '2');

-- Type 0: simple, 1: advanced (by script). A script is conditions "??shortcut?? has {codes}" joined by "and" / "or".
CREATE TABLE AV_Survey_SubPopulations (SubPopulationId INT PRIMARY KEY, SurveyId INT, Caption TEXT, Description TEXT, Type INT DEFAULT 1,
  Script TEXT, isDeleted INT DEFAULT 0, IsTemporary INT DEFAULT 0, IsUniverse INT DEFAULT 0);
INSERT INTO AV_Survey_SubPopulations VALUES (1, 1, 'Men', 'Men only', 1, '??gender?? has {1}', 0, 0, 0);
INSERT INTO AV_Survey_SubPopulations VALUES (2, 1, 'Women', 'Women only', 1, '??gender?? has {2}', 0, 0, 0);
INSERT INTO AV_Survey_SubPopulations VALUES (3, 1, 'Under 55', 'Aged 18 to 54', 1, '??age?? has {1;2}', 0, 0, 1);
INSERT INTO AV_Survey_SubPopulations VALUES (4, 2, 'North', 'Living in the north', 1, '??city?? has {1}', 0, 0, 0);

CREATE TABLE AV_Survey_Weightings (WeightingId INT PRIMARY KEY, SurveyId INT, Caption TEXT, QuestionId INT, isDeleted INT DEFAULT 0);
CREATE TABLE AV_Survey_WeightingFactors (WeightingId INT, EntryCode TEXT, Factor REAL);
INSERT INTO AV_Survey_Weightings VALUES (1, 1, 'Gender balance', 2, 0);
INSERT INTO AV_Survey_WeightingFactors VALUES (1, '1', 1.5), (1, '2', 0.5);

CREATE TABLE AV_Survey_Profiles (SurveyProfileId INT PRIMARY KEY, SurveyProfileName TEXT, SurveyId INT, isDeleted INT DEFAULT 0);
CREATE TABLE AV_Survey_ProfileQuestions (SurveyProfileId INT, QuestionId INT, Position INT);
INSERT INTO AV_Survey_Profiles VALUES (1, 'Main', 1, 0), (2, 'Brands', 1, 0), (3, 'Travel', 2, 0);
INSERT INTO AV_Survey_ProfileQuestions VALUES (1, 2, 1), (1, 3, 2), (1, 4, 3), (2, 4, 1), (2, 5, 2), (3, 7, 1), (3, 8, 2);

CREATE TABLE AV_Survey_CalculatedQuestions (CalculatedQuestionId INT PRIMARY KEY, SurveyId INT, Shortcut TEXT, Caption TEXT,
  QuestionType INT DEFAULT 1, Script TEXT, isDeleted INT DEFAULT 0);
INSERT INTO AV_Survey_CalculatedQuestions VALUES (1, 1, 'youngAlpha', 'Young and preferring Alpha', 1, '??age?? has {1} and ??brand?? has {1}', 0);

CREATE TABLE AV_ChartTemplates (ChartTemplateId INT PRIMARY KEY, Name TEXT, ChartType TEXT, isDeleted INT DEFAULT 0);
INSERT INTO AV_ChartTemplates VALUES (1, 'Columns', 'Column', 0), (2, 'Pie', 'Pie', 0);

CREATE TABLE AV_TabStyles (TabStyleId INT PRIMARY KEY, Name TEXT, isDeleted INT DEFAULT 0);
INSERT INTO AV_TabStyles VALUES (1, 'Classic', 0), (2, 'Blue lines', 0);

-- CalculationType 0: flat, 1: cross-tab. Display 0: table, 1: chart, 2: both.
CREATE TABLE AV_Calculations (CalculationCode INT PRIMARY KEY, Name TEXT, CalculationType INT, Display INT, IsDefault INT,
  TotalInRow INT, TotalInColumn INT, Script TEXT);
INSERT INTO AV_Calculations VALUES (1, 'Count', 1, 2, 1, 1, 1, '');
INSERT INTO AV_Calculations VALUES (2, 'Column %', 1, 2, 1, 2, 2, '');
INSERT INTO AV_Calculations VALUES (3, 'Row %', 1, 0, 0, 3, 3, '');
INSERT INTO AV_Calculations VALUES (4, 'Total %', 1, 0, 0, 4, 4, '');
INSERT INTO AV_Calculations VALUES (9, 'Base', 0, 0, 0, 0, 0, '');

-- Cross-tab settings: the calculation codes selected (';') and the totals shown.
CREATE TABLE AV_Settings (SettingsId INT PRIMARY KEY, Caption TEXT, Calculations TEXT, ShowTotalRow INT, ShowTotalColumn INT, isDeleted INT DEFAULT 0);
INSERT INTO AV_Settings VALUES (1, 'Counts and column %', '1;2', 1, 1, 0);
INSERT INTO AV_Settings VALUES (2, 'Counts only', '1', 0, 0, 0);

-- Portfolios (folders of saved cross-tabs) and their items; an item's definition is JSON.
CREATE TABLE AV_Folders (FolderId INT PRIMARY KEY, FolderName TEXT, SurveyId INT, ReaderKey TEXT, isDeleted INT DEFAULT 0);
CREATE TABLE AV_FolderContent (FolderContentId INT PRIMARY KEY, FolderId INT, FolderContentTitle TEXT, Definition TEXT, isDeleted INT DEFAULT 0);
INSERT INTO AV_Folders VALUES (1, 'Brand report', 1, 'b7Qk2xRv', 0);
INSERT INTO AV_FolderContent VALUES (1, 1, 'Brand by gender', '{"rows":["brand"],"columns":["gender"]}', 0);
INSERT INTO AV_FolderContent VALUES (2, 1, 'Awareness by age', '{"rows":["aware"],"columns":["age"]}', 0);
