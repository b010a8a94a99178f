/*
 * An integer text box built on TextBoxBase2 that supplies an IntegerAdapter as its data type
 * adapter. The adapter is created on first access and receives this control for both constructor
 * arguments.
 */
using System.Windows.Forms;

namespace PrireLin.Frameworks.GUIBase.StandardControls
{
    public class IntegerTextbox2 : TextBoxBase2
    {
        private PrireLin.Frameworks.GUIBase.DataTypeAdapters.IntegerAdapter integerAdapter;

        public IntegerTextbox2()
        {
        }


        protected override PrireLin.Frameworks.GUIBase.DataTypeAdapters.DataTypeAdapterBase DataTypeAdapter
        {
            get
            {
                // Created once and then reused, so every access returns the same adapter instance.
                if (integerAdapter == null)
                {
                    integerAdapter = new PrireLin.Frameworks.GUIBase.DataTypeAdapters.IntegerAdapter(this, this);
                }
                return integerAdapter;
            }
        }
    }
}
