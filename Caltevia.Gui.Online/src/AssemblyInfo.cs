using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyDescription("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: Guid("14f2cf36-46dc-4893-9198-459ab77b77cf")]
[assembly: AssemblyCompany("IXRIRIO AG")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct("PrireLin")]
[assembly: AssemblyTitle("Caltevia.Gui.Online")]
[assembly: AssemblyTrademark("")]
[assembly: CLSCompliant(true)]
[assembly: AssemblyCopyright("Copyright 2009 IXRIRIO AG")]
[assembly: AssemblyVersion("1.0.6.2268")]
