/*
 * Function that asks the main UI to show a DTM user interface described by a menu item. The menu
 * icon, if present, is scaled to 32 by 32 when its width is not 32. Two such functions are equal
 * when their menu items share UiTyp and UiTypInfo. DoFunction returns the main UI's result, so
 * false restores the previous selection.
 */
using PWDCWPF.Classes.General;
using PWDCWPF.Classes.States;
using PWID.Classes;
using System.Drawing;

namespace PWDCWPF.Classes.Functions
{
    internal class clsFunctionNodeAction : clsFunction
    {
        private QuaneVelMenuItem m_MenuItem;

        public clsFunctionNodeAction(clsState state, clsStateMachine statemachine, QuaneVelMenuItem menuitem)
            : base(state, statemachine, enumFunctionType.UiFunction, menuitem.Caption)
        {
            m_MenuItem = menuitem;
            if (menuitem.Icon != null)
            {
                Bitmap bmp = menuitem.Icon.ToBitmap();
                // Only the width is checked: a 32-wide, 16-high icon is kept as is, while a 48 by
                // 48 icon becomes 32 by 32.
                if (bmp.Width > 32 || bmp.Width < 32)
                {
                    bmp = clsGdiFunctions.ResizeImage(bmp, 32, 32);
                }
                Image = bmp;
            }
        }

        public override bool IsEqualFunction(clsFunction func)
        {
            bool isequal = false;
            clsFunctionNodeAction act = func as clsFunctionNodeAction;
            if (act != null && m_MenuItem.UiTyp == act.MenuItem.UiTyp && m_MenuItem.UiTypInfo == act.MenuItem.UiTypInfo)
            {
                isequal = true;
            }
            return isequal;
        }

        protected override bool DoFunction()
        {
            return StateMachine.MainUi.ShowDtmUi(m_MenuItem.UiTyp, m_MenuItem.UiTypInfo);
        }

        public QuaneVelMenuItem MenuItem => m_MenuItem;

        //=========================================================================
    }
}
