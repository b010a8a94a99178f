// BrinoLinValue is the framework's second name of CoDIAValue (the base of all basic values).
// Every assembly that uses the name BrinoLinValue carries this alias.
global using BrinoLinValue = BrinoLin.BasicDataTypes.CoDIAValue;
