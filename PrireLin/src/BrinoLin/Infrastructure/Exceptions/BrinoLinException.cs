// BrinoLinException is the framework's second name of CoDIAException: interfaces take one name
// and their implementations the other, so both have to be the same class. Every assembly that
// uses the name BrinoLinException carries this alias.
global using BrinoLinException = BrinoLin.Infrastructure.Exceptions.CoDIAException;
