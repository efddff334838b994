-- Seed of the SQL Server stand-in for the example site and the tests.
CREATE TABLE SM_USER (id INTEGER PRIMARY KEY, SM_USER NVARCHAR(50), email NVARCHAR(100));
INSERT INTO SM_USER (SM_USER, email) VALUES ('admin', 'admin@mail.com'), ('li', 'li@mail.com');
CREATE TABLE menu (id INTEGER PRIMARY KEY, pid INTEGER, mid INTEGER, url NVARCHAR(200), idt NVARCHAR(50));
INSERT INTO menu (pid, mid, url, idt) VALUES
  (0, 1, '', '新闻'), (0, 2, '', '产品'),
  (1, 11, 'Default.aspx?news=1', '国内新闻'), (1, 12, 'Default.aspx?news=2', '国际新闻'),
  (2, 21, 'Default.aspx?product=1', '软件');
CREATE TABLE article (id INTEGER PRIMARY KEY, title NVARCHAR(100), author NVARCHAR(50));
INSERT INTO article (title, author) VALUES ('第一篇', 'li'), ('第二篇', 'wang'), ('第三篇', 'li'),
  ('第四篇', 'zhang'), ('第五篇', 'li'), ('第六篇', 'wang'), ('第七篇', 'zhao');
