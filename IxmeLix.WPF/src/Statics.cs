/*
 * Holds process-wide UI state: a translation object that is created on first use and shared by the
 * dialogs, and a switch that recolors the theme between light and dark palettes.
 * SetRepresentationMode finds one merged resource dictionary. For each listed resource name,
 * SetResource then copies a mode-specific color into the neutral key and rebuilds the matching
 * brush.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxmeLix5;
using IxmeLix.Language.Classes;

namespace IxmeLix.WPF
{
    public static class Statics
    {

        /// <summary>
        /// Backing field for Language; null means the default translation object is built on the
        /// next read.
        /// </summary>
        static Language.Classes.Language m_Language = null;

        /// <summary>
        /// Copies the color under the mode-prefixed key to the neutral key, e.g. mode "Dark" with
        /// name "PWText" copies "Dark_PWTextColor" to "PWTextColor", then rebuilds "PWTextBrush" if
        /// it is a SolidColorBrush.
        /// </summary>
        private static void SetResource(ResourceDictionary dict, string representation, string name)
        {
            dict[name + "Color"] = dict[representation + "_" + name + "Color"];
            if (dict[name + "Brush"] is SolidColorBrush)
            {
                SolidColorBrush sourceBrush = dict[name + "Brush"] as SolidColorBrush;
                // A new brush object is stored under the key instead of changing the old one, so
                // the dictionary entry itself changes; the source brush's opacity is carried over
                // so only the color differs.
                SolidColorBrush newBrush = new SolidColorBrush((Color)dict[name + "Color"]);
                newBrush.Opacity = sourceBrush.Opacity;
                dict[name + "Brush"] = newBrush;
            }
        }

        public static void SetRepresentationMode(enumRepresentation representationmode)
        {
            ResourceDictionary dictionary = null;
            // If several merged dictionaries match, the last one wins; if none matches, the theme
            // is left untouched.
            foreach (ResourceDictionary resource in Application.Current.Resources.MergedDictionaries)
            {
                if (resource.Source.OriginalString.EndsWith("Dictionary\\QuaneVelDictionary.xaml"))
                {
                    dictionary = resource;
                }
            }

            if (dictionary != null)
            {
                // Any value other than Light selects the Dark palette.
                string mode = (representationmode == enumRepresentation.Light ? "Light" : "Dark");
                SetResource(dictionary, mode, "PWHighlightWarning");
                SetResource(dictionary, mode, "PWHighlightSuccess");
                SetResource(dictionary, mode, "PWWindowBackground");
                SetResource(dictionary, mode, "PWText");
                SetResource(dictionary, mode, "PWTreeLevel1");
                SetResource(dictionary, mode, "PWTreeLevel2");
                SetResource(dictionary, mode, "PWTreeLevel3");
                SetResource(dictionary, mode, "PWTreeLevel4");
                SetResource(dictionary, mode, "PWTextHighlight");
                SetResource(dictionary, mode, "PWProjectBackground");
                SetResource(dictionary, mode, "PWBackground");
                SetResource(dictionary, mode, "PWMultiWindowInfoBackground");
                SetResource(dictionary, mode, "PWMainBackground");
                SetResource(dictionary, mode, "PWDTMBackground");
                SetResource(dictionary, mode, "PWOffline");
                SetResource(dictionary, mode, "PWLogoItem1");
                SetResource(dictionary, mode, "PWLogoItem2");
                SetResource(dictionary, mode, "PWMenuItemSeparator");
                SetResource(dictionary, mode, "PWWindowListCircle");
                SetResource(dictionary, mode, "PWErrorListCircle");
                SetResource(dictionary, mode, "PWMessageBoxButtonBack");
                SetResource(dictionary, mode, "PWMessageBoxButtonText");
                SetResource(dictionary, mode, "PWTextBoxBack");
                SetResource(dictionary, mode, "PWTextBoxText");
                SetResource(dictionary, mode, "PWRowForegroundHighlight");
                SetResource(dictionary, mode, "PWRowBackgroundHighlight");
                SetResource(dictionary, mode, "PWProgressBar");
                SetResource(dictionary, mode, "PWSearchBorder");
            }
        }

        public static IxmeLix.Language.Classes.Language Language
        {
            get
            {
                // Built on first read with the default English arguments; assigning null through
                // the setter makes the next read build it again.
                if(m_Language == null)
                {
                    m_Language = new Language.Classes.Language(IxmeLix5.GlobalConsts.GetApplicationPath(), "PWWPFLNG", "ENG", "English", 1033);
                }


                return m_Language; 
            }

            set { m_Language = value; }
        }

    }

}
