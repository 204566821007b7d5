-- The product's database for the tasks manager: the tasks, the users with their e-mail, the mail templates,
-- the surveys and their questions, and the survey structures that the tasks manager generates.
CREATE TABLE AV_Users (UserId INT PRIMARY KEY, UserName TEXT, UserLogin TEXT, UserEmail TEXT, isDeleted INT NOT NULL DEFAULT 0);
CREATE TABLE AV_MailTemplates (MailTemplateId INT PRIMARY KEY, Name TEXT, Subject TEXT, Body TEXT, isDeleted INT NOT NULL DEFAULT 0);
-- TaskType 1: mailing. EveryType 0 Never, 1 Month (EveryValue: day), 2 Week (EveryValue: 0 Sunday .. 6 Saturday),
-- 3 Day, 4 Hour (EveryValue: minutes). HourOfExecution: fraction of a day. Users: user ids separated by ';'.
CREATE TABLE AV_Tasks (TaskId INT PRIMARY KEY, Caption TEXT, TaskType INT, EveryType INT, EveryValue INT, HourOfExecution REAL, NumberOfAttempts INT, ActualNumberOfAttempts INT NOT NULL DEFAULT 0, MailTemplateId INT, Users TEXT, LastExecution DATETIME, isDeleted INT NOT NULL DEFAULT 0);
CREATE TABLE AV_Surveys (SurveyId INT PRIMARY KEY, SurveyName TEXT, SurveyDescription TEXT, isDeleted INT NOT NULL DEFAULT 0);
-- ParentId 0: at the root; a chapter is the parent of its questions. Position: the order among the brothers.
CREATE TABLE AV_Survey_Questions (QuestionId INT PRIMARY KEY, SurveyId INT, ParentId INT NOT NULL DEFAULT 0, Position INT, Shortcut TEXT, ShortCaption TEXT, LongCaption TEXT, isDeleted INT NOT NULL DEFAULT 0);
-- The questions of a survey in tree order (Position), with their parent and depth.
CREATE TABLE AV_Survey_Structure (SurveyId INT, QuestionId INT, ParentId INT, Position INT, Depth INT, PRIMARY KEY (SurveyId, QuestionId));

INSERT INTO AV_Users (UserId, UserName, UserLogin, UserEmail) VALUES (1, 'Administrator', 'admin', 'admin@localhost');
INSERT INTO AV_Users (UserId, UserName, UserLogin, UserEmail) VALUES (2, 'John Smith', 'john', 'john.smith@localhost');
INSERT INTO AV_Users (UserId, UserName, UserLogin, UserEmail) VALUES (3, 'Mary Jones', 'mary', 'mary.jones@localhost');
INSERT INTO AV_Users (UserId, UserName, UserLogin, UserEmail) VALUES (4, 'Paul Brown', 'paul', '');

INSERT INTO AV_MailTemplates (MailTemplateId, Name, Subject, Body) VALUES (1, 'Daily report', 'Your daily report', 'The daily report of your surveys is ready.');
INSERT INTO AV_MailTemplates (MailTemplateId, Name, Subject, Body) VALUES (2, 'Survey reminder', 'Surveys in progress', 'Some of your surveys are still in progress.');
INSERT INTO AV_MailTemplates (MailTemplateId, Name, Subject, Body) VALUES (3, 'Newsletter', 'The newsletter', 'What is new this month.');

-- The daily report last ran long ago: it is due at start. The others ran now, or run only when asked.
INSERT INTO AV_Tasks (TaskId, Caption, TaskType, EveryType, EveryValue, HourOfExecution, NumberOfAttempts, MailTemplateId, Users, LastExecution) VALUES (1, 'Daily report', 1, 3, 0, 0.0, 3, 1, '1;2', '2000-01-01 00:00:00');
INSERT INTO AV_Tasks (TaskId, Caption, TaskType, EveryType, EveryValue, HourOfExecution, NumberOfAttempts, MailTemplateId, Users, LastExecution) VALUES (2, 'Weekly reminder', 1, 2, 1, 0.375, 3, 2, '2;3', datetime('now', 'localtime'));
INSERT INTO AV_Tasks (TaskId, Caption, TaskType, EveryType, EveryValue, HourOfExecution, NumberOfAttempts, MailTemplateId, Users, LastExecution) VALUES (3, 'Monthly newsletter', 1, 1, 1, 0.25, 3, 3, '1;2;3', datetime('now', 'localtime'));
INSERT INTO AV_Tasks (TaskId, Caption, TaskType, EveryType, EveryValue, HourOfExecution, NumberOfAttempts, MailTemplateId, Users, LastExecution) VALUES (4, 'Report to Paul', 1, 0, 0, 0.5, 2, 1, '1;4', NULL);

INSERT INTO AV_Surveys (SurveyId, SurveyName, SurveyDescription) VALUES (1, 'Customer satisfaction', 'Satisfaction of the customers with the shop');
INSERT INTO AV_Surveys (SurveyId, SurveyName, SurveyDescription) VALUES (2, 'Employee survey', 'The yearly survey of the employees');
INSERT INTO AV_Surveys (SurveyId, SurveyName, SurveyDescription) VALUES (3, 'Product test', 'Test of the new product');
INSERT INTO AV_Surveys (SurveyId, SurveyName, SurveyDescription) VALUES (4, 'Brand awareness', 'Which brands people know');
INSERT INTO AV_Surveys (SurveyId, SurveyName, SurveyDescription) VALUES (5, 'Web site visitors', 'The visitors of the web site');
INSERT INTO AV_Surveys (SurveyId, SurveyName, SurveyDescription) VALUES (6, 'Event feedback', 'Feedback after the event');

INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (101, 1, 0, 1, 'Profile', 'Profile', 'About you');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (102, 1, 101, 1, 'Gender', 'Gender', 'Are you a man or a woman?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (103, 1, 101, 2, 'Age', 'Age', 'How old are you?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (104, 1, 0, 2, 'Satisfaction', 'Satisfaction', 'How satisfied are you with the shop?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (201, 2, 0, 1, 'Department', 'Department', 'In which department do you work?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (202, 2, 0, 2, 'Work', 'Work', 'Your work');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (203, 2, 202, 1, 'Workload', 'Workload', 'How is your workload?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (301, 3, 0, 1, 'Taste', 'Taste', 'How do you like the taste?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (302, 3, 0, 2, 'Price', 'Price', 'Is the price right?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (401, 4, 0, 1, 'Brands', 'Brands', 'Which brands do you know?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (402, 4, 0, 2, 'Preferred', 'Preferred brand', 'Which brand do you prefer?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (501, 5, 0, 2, 'Visits', 'Visits', 'How often do you visit the site?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (502, 5, 0, 1, 'Source', 'Source', 'How did you find the site?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (601, 6, 0, 1, 'Rating', 'Rating', 'How was the event?');
INSERT INTO AV_Survey_Questions (QuestionId, SurveyId, ParentId, Position, Shortcut, ShortCaption, LongCaption) VALUES (602, 6, 0, 2, 'Again', 'Again', 'Would you come again?');
