-- The poll table of vote.Mdb: vote and votenum are parallel '|'-separated lists (choices, counts);
-- votetype 0 is single choice, any other value multiple choice.
CREATE TABLE vote (
  voteid INTEGER PRIMARY KEY AUTOINCREMENT,
  vote TEXT NOT NULL,
  votenum TEXT NOT NULL,
  votetype INT NOT NULL DEFAULT 0
);
INSERT INTO vote (vote, votenum, votetype) VALUES ('C#|Java|C++|Python', '5|3|2|1', 0);
