namespace PWFdt12BaseDtm.Classes.General
{
    /// <summary>
    /// Class of a one-parameter tuple 
    /// It is like tuple from .NET framework 4.0 but complied with .NET 3.x restriction, no any additional functionality( e.g. comparasion)
    /// a dummy function is added to reduct down to  ".NET Framework 3.5 and .NET Framework 3.0" class
    /// (plus with Dll substitute option in PWAdmFdt: Dll/ Source) 
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    class PWTuple<T1>
    {
        /// <summary>
        /// Constuctor and set Obj1
        /// </summary>
        /// <param name="parameter1"></param>
        public PWTuple(T1 parameter1)
        {
            // Parameter1 is settable after construction, so the tuple is mutable and two instances
            // with the same values are not treated as equal.
            Parameter1 = parameter1;
        }
        /// <summary>
        /// The Parameter 1 will be updated to tuplet
        /// </summary>
        public T1 Parameter1 { get; set; }
    }
    /// <summary>
    /// Class of a tweo-parameter tuple 
    /// It is like tuple from .NET framework 4.0 but complied with .NET 3.x restriction, no any additional functionality( e.g. comparasion)
    /// a dummy function is added to reduct down to  ".NET Framework 3.5 and .NET Framework 3.0" class
    /// (plus with Dll substitute option in PWAdmFdt: Dll/ Source) 
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    class PWTuple<T1,T2>
    {
        /// <summary>
        /// Parameter1 and Parameter2 stay settable after construction; the tuple adds no comparison
        /// or equality of its own.
        /// </summary>
        public PWTuple(T1 parameter1, T2 parameter2)
        {
            Parameter1 = parameter1;
            Parameter2 = parameter2;
        }
        public T1 Parameter1 { get; set; }
        public T2 Parameter2 { get; set; }

    }
}
