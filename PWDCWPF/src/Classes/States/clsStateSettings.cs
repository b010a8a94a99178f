/*
 * Backs the settings view: language choice, representation choice, and commands to rebuild or
 * administer the device catalogue. SetLanguage rebuilds the representation captions in the current
 * language and notifies the view, and the language list is sorted by name on every read. Choosing
 * a new language stores it in the configuration, passes it to the UI kernel as an XML program
 * parameter, switches the add-in's language and calls SetLanguage on the whole state machine.
 * Representation changes are written straight into the configuration.
 */
using System;
using IxmeLix5;
using System.Collections.Generic;
using System.Linq;
using PWDCWPF.Classes.Actions;
using PWDCWPF.Controls.States;
using IxmeLix.WPF.Classes.General;
using System.Windows.Input;
using IxmeLix.Language.Classes;
using PWDCWPF.Classes.General;

namespace PWDCWPF.Classes.States
{
    internal class clsStateSettings : clsState
    {
        private ICommand m_CommandRefreshDeviceCatalogue;
        private Dictionary<int, string> m_RepresentationList;


        public clsStateSettings(clsStateMachine statemachine) : base(enumState.Settings, statemachine)
        {
            this.StackState = false;
            this.m_CommandRefreshDeviceCatalogue =new clsCommand(this.RefreshDeviceCatalogue_Click);
            this.CommandAdministrateDeviceCatalogue = new clsCommand(this.AdministrateDeviceCatalogue_Click);
        }

        

        public override void SetLanguage()
        {
            base.SetLanguage();

            // The dictionary is created only on the first call; later calls overwrite each entry
            // by its key.
            if (this.m_RepresentationList==null)
            {
                this.m_RepresentationList = new Dictionary<int, string>();
            }
            
            foreach (enumRepresentation item in Enum.GetValues(typeof(enumRepresentation)))
            {
                enumTextItem textItem = enumTextItem.None;
                // Each enum value looks for a text item named "Representation" plus its own name.
                // For example, a value Foo maps to RepresentationFoo if that item exists;
                // otherwise the raw enum name is shown.
                textItem = clsToolFunctions.ParseEnum<enumTextItem>("Representation" + item.ToString(), enumTextItem.None);

                string text = "";
                if (textItem == enumTextItem.None)
                {
                    text = item.ToString();
                }
                else
                {
                    text = this.StateMachine.Addin.GetText(textItem);
                }
                this.m_RepresentationList[(int)item] = text;

            }
             
           
            // Both notifications are raised because the captions and the selected caption depend
            // on the current language.
            this.OnPropertyChanged("RepresentationList");
            this.OnPropertyChanged("SelectedRepresentation");

        }

        public ICommand CommandRefreshDeviceCatalogue {
            get 
            {
                return this.m_CommandRefreshDeviceCatalogue;
            } 
        }

        public ICommand CommandAdministrateDeviceCatalogue
        {
            get;
            private set;
        }

        public List<LanguageDescription> LanguageList
        {
            get
            {
                // Sorted by Name with the default string comparer. SortedList.Add throws
                // ArgumentException when two languages share a Name, so names must be unique.
                SortedList<string, LanguageDescription> sortedLanguageDescription = new SortedList<string, LanguageDescription>();
                foreach (LanguageDescription item in this.Addin.MainLanguage.LanguageList)
                {
                    sortedLanguageDescription.Add(item.Name, item);

                }
                return sortedLanguageDescription.Values.ToList<LanguageDescription>();
            }

        }

        public Dictionary<int, string> RepresentationList
        {
            get
            {
                return this.m_RepresentationList;
            }

        }


        public LanguageDescription SelectedLanguage
        {
            get
            {

                return this.Addin.MainLanguage.SelectedLanguage;
            }
            set
            {

                // Ignored when the value is null or its file extension equals the language already
                // selected, so setting the same language again does no work.
                if (value!= null && value.FileExtension != this.Addin.MainLanguage.SelectedName)
                {
                  
                        this.StateMachine.Configuration.Language = value.FileExtension;


                            String programParameterString = "";
                            // The document holds a single Language element, whose language
                            // attribute is the chosen file extension.
                            programParameterString = programParameterString + "<?xml version=\"1.0\"?>" + System.Environment.NewLine;
                            programParameterString = programParameterString + "<QuaneVel xmlns=\"x-schema:QuaneVelProgramParameterSchema.xml\">" + System.Environment.NewLine;
                            programParameterString = programParameterString + "<Parameters>" + System.Environment.NewLine;
                            programParameterString = programParameterString + "<Language language=\"" + value.FileExtension + "\"/>" + System.Environment.NewLine;

                            programParameterString = programParameterString + "</Parameters>" + System.Environment.NewLine;
                            programParameterString = programParameterString + "</QuaneVel>" + System.Environment.NewLine;

                            // EndSetParameter is called right after BeginSetParameter and waits
                            // for completion before the language is switched locally; a null
                            // result skips the wait.
                            var asyncResult = this.Addin.UIKernel.ProgramParameter.BeginSetParameter(new Guid().ToString(), programParameterString, null, null);
                               
                            if (asyncResult != null)
                            {


                                this.Addin.UIKernel.ProgramParameter.EndSetParameter(asyncResult);

                            }

                            // The add-in's language changes first so that the following
                            // SetLanguage call on the state machine picks up the new language.
                            this.Addin.MainLanguage.SetLanguage(value.FileExtension);
                            this.StateMachine.SetLanguage();
                            OnPropertyChanged("SelectedLanguage");

                    } 
                
               
            }
        }

        public int SelectedRepresentation
        {
            get
            {

                return (int)this.StateMachine.Configuration.Representation;
            }
            set
            {

                // An equal value is ignored, so no notification is raised.
                if (value != (int)this.StateMachine.Configuration.Representation)
                {
                    this.StateMachine.Configuration.Representation = (enumRepresentation)value;
                    OnPropertyChanged("SelectedRepresentation");

                }


            }
        }

       

        public override Type UIType => typeof(ctrlStateWpfSettings);

        private void RefreshDeviceCatalogue_Click()
        {
            // The catalogue scan starts only from the confirm callback, with Settings passed as
            // the state argument.
            Action action = ()=>
            {
                this.StateMachine.StartDeviceCatalogueScan(true, enumState.Settings);
            };
            this.StateMachine.MainUi.MessageBox(this.Addin.GetText(enumTextItem.CreateDeviceCatalog), IxmeLix.WPF.Interfaces.enumMsgBoxButtons.OkCancel,action);

        }

        private void AdministrateDeviceCatalogue_Click()
        {
           
                this.StateMachine.SetState(enumState.DeviceCatalogueAdmin);
         

        }

       

    }
}
