using System;
using System.Runtime.CompilerServices;

namespace QuaneVel
{
	static class PWVersion
	{
		public const string CVERSION = "6.3.0.29"; //#####VERSION#####
		public static readonly DateTime CVERSIONDATE = new DateTime(2026,07,06); //#####VERSION DATE#####
		public const string CCOMPANY = "Example Software Group";
		public const string CPRODUCT = "QuaneVel";
		public const string CCOPYRIGHT = "Copyright © Example Software Group";
	}
}
