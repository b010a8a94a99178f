/*
 * Builds a tree of print sections in which each node keeps an ordered list of child nodes and a
 * list of parameter descriptions, filled by AddSubNode and AddParameters.
 */
namespace PrireLin.Services.Application.DataAccess.PrintService
{
    using System;
    using System.Collections;
    using BrinoLin.BasicDataTypes;

    /// <summary>
    /// Layout class for sections in print file, may have subsessions
    /// and a set of parameters.
    /// </summary>
    [Serializable]
    public sealed class PrintTreenode : CustomHashDataServiceParameterBase
    {
        public readonly string Name;
        public readonly bool IsRoot;
        /// <summary>
        /// Only the list references are readonly; their contents grow through AddSubNode and
        /// AddParameters.
        /// </summary>
        public readonly IList Subnodes = new ArrayList();
        public readonly IList Parameters = new ArrayList();

        public PrintTreenode(string name, bool isRoot = false)
        {
            Name = name;
            IsRoot = isRoot;
        }

        public PrintTreenode AddSubNode(string caption)
        {
            // Children of a root use the caption as is, while deeper nodes prefix the parent's
            // name, so root child Motor and then Current gives "Motor - Current". New nodes are
            // never root.
            var newNode = new PrintTreenode((IsRoot) ? caption : Name + " - " + caption);

            Subnodes.Add(newNode);
            return newNode;
        }

        public void AddParameters(string label, string unit, string help, CoDIAValue rangeMin, CoDIAValue rangeMax, CoDIAValue value)
        {
            var newParameter = new PrintParameterDescription(label, unit, help, rangeMin, rangeMax, value);

            Parameters.Add(newParameter);
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(Subnodes);
            customHashFields.Add(Parameters);
            customHashFields.Add(Name);
            customHashFields.Add(IsRoot);
        }
    }

}
