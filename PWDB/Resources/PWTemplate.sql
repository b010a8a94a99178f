-- Schema of a QuaneVel project file (PW6/TP6, SQLite). Resources/PWTemplate.TP6 is the empty
-- project built from this script; clsSaveProject copies it out of the assembly for every save.
-- QuaneVel: the project's settings by name (Version, CreatorId, ChangeDate).
CREATE TABLE QuaneVel (
    Name  TEXT NOT NULL PRIMARY KEY,
    Value TEXT
);
INSERT INTO QuaneVel (Name, Value) VALUES ('Version', '6');
INSERT INTO QuaneVel (Name, Value) VALUES ('CreatorId', '{6F92D6C2-94CF-4fd9-A51C-2C99219CE706}');
-- ProjectNodes: one persistent-data item a row (a device object, project node or plant node):
-- its id, its parent's id, its object type (QuaneVelEnumObjectTyp), the id of its device
-- object, its position among its siblings and its data (the item's value and sub-items).
CREATE TABLE ProjectNodes (
    NodeId     TEXT NOT NULL PRIMARY KEY,
    ParentNode TEXT,
    NodeTypeId INTEGER NOT NULL,
    PWDOId     TEXT,
    SortPos    INTEGER NOT NULL DEFAULT 0,
    NodeData   BLOB
);
-- The project's root item QUANEVEL (kept with the kernel's object type): the parent of the
-- top-level items, which the loader looks up before it creates a top-level project node.
INSERT INTO ProjectNodes (NodeId, ParentNode, NodeTypeId) VALUES ('QUANEVEL', NULL, 1);
