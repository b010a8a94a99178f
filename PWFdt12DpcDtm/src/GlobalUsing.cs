global using System;
global using System.Collections.Generic;

global using System.Drawing;

global using System.IO;

global using System.Windows.Forms;
global using System.Xml;
global using System.Xml.Serialization;
global using System.Net;


global using QuaneVel;
