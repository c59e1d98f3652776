-- Schema and first rows of the FIXCap database. The build makes FIXCap.db from this file when
-- the output folder has none.
CREATE TABLE Parameter (Parameter TEXT, Value TEXT);

-- DBVersion starts below 1000 so that Upgrader brings the database up to date on the first start.
INSERT INTO Parameter VALUES ('DBVersion', '1');
INSERT INTO Parameter VALUES ('LicenseKey', '');
INSERT INTO Parameter VALUES ('DataDictionary', 'FIX44.xml');

-- A row applies when FirstTag has FirstTagValue and, unless SecondTag is empty, SecondTag has
-- SecondTagValue. Rows are tried by FirstTagValue, then SecondTagValue descending, so the general
-- ExecutionReport row with empty SecondTagValue comes after those for a given OrdStatus.
CREATE TABLE FIXMessageDisplay (FirstTag TEXT, FirstTagValue TEXT, SecondTag TEXT, SecondTagValue TEXT, MessageDescription TEXT);

INSERT INTO FIXMessageDisplay VALUES ('35', 'A', '', '', '<MessageDirection> <MessageName> from <Tag49> to <Tag56>');
INSERT INTO FIXMessageDisplay VALUES ('35', '0', '', '', '<MessageDirection> <MessageName> from <Tag49>');
INSERT INTO FIXMessageDisplay VALUES ('35', 'D', '', '', '<MessageDirection> <MessageName>: <Tag54> <Tag38> <Tag55> at <Tag44>, <Tag40> order <Tag11>');
INSERT INTO FIXMessageDisplay VALUES ('35', 'F', '', '', '<MessageDirection> <MessageName>: cancel order <Tag41>, <Tag54> <Tag38> <Tag55>');
INSERT INTO FIXMessageDisplay VALUES ('35', '8', '39', '0', '<MessageDirection> <MessageName>: order <Tag11> is <Tag39>, <Tag54> <Tag38> <Tag55>');
INSERT INTO FIXMessageDisplay VALUES ('35', '8', '39', '1', '<MessageDirection> <MessageName>: order <Tag11> is <Tag39>, <Tag32> <Tag55> at <Tag31>, <Tag151> left');
INSERT INTO FIXMessageDisplay VALUES ('35', '8', '39', '2', '<MessageDirection> <MessageName>: order <Tag11> is <Tag39>, <Tag14> <Tag55> at <Tag6>');
INSERT INTO FIXMessageDisplay VALUES ('35', '8', '39', '4', '<MessageDirection> <MessageName>: order <Tag11> is <Tag39>');
INSERT INTO FIXMessageDisplay VALUES ('35', '8', '39', '8', '<MessageDirection> <MessageName>: order <Tag11> is <Tag39>: <Tag58>');
INSERT INTO FIXMessageDisplay VALUES ('35', '8', '', '', '<MessageDirection> <MessageName>: order <Tag11> is <Tag39> (<Tag150>)');
