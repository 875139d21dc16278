create table project (ID integer primary key autoincrement, Name text, BDID text, CreateDate datetime, LastModifyDate datetime);
create table tree (ID integer primary key autoincrement, Name text, TypeID integer);
create table treenode (ID integer primary key autoincrement, TreeID integer, ParentID integer, SeqNO integer, TreeNodeTypeID integer, ImageID integer, NodeName text, TemplateUniqueID text, TemplateID integer, ObjectID integer, Path text, NodeTag text);
create table object (ID integer primary key autoincrement, Name text, Serial text, ObjectTypeID integer, FileTypeID integer, SeqNO integer, CategoryID integer, Cat1ID integer, Cat2ID integer, Cat3ID integer, ObjectStatusID integer, Data blob, Inc blob, LastModifyDate datetime, CreateDate datetime, UserID integer);
create table projectinfodict (ID integer primary key autoincrement, Name text, Token text, TheValue text, IsUser bit default 0);
create table localvardict (ID integer primary key autoincrement, Name text, Var text, TheValue text);
create table filetypedict (ID integer primary key autoincrement, Name text, Extension text, Handler bit);
create table treenodeimagedict (ID integer primary key autoincrement, Token text, Image blob);
create table treenodetypedict (ID integer primary key autoincrement, Name text);
