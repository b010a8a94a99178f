using System;
using System.Reflection;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Interfaces;

namespace IxmeLix.WPF.Tests
{
    /// <summary>
    /// A view model's search box (ctrlSearch, WPF, which does not run under Mono): the search helper
    /// it makes with the helper's internal constructor and hands to the view model
    /// (ctrlSearch.SetSearchInterface).
    /// </summary>
    internal static class SearchBox
    {
        internal static clsSearchHelper NewHelper(ISearch search)
        {
            var helper = (clsSearchHelper)Activator.CreateInstance(typeof(clsSearchHelper),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { search }, null);
            search.SetSearchHelper(helper);
            return helper;
        }
    }
}
