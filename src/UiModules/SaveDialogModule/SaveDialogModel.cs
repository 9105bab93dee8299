/*
 * Holds the state the save dialog shares: the domain model whose images are saved, and the chosen
 * destination folder. The folder raises a change notification, so the bound field updates when
 * ChooseSaveFolder sets it.
 */
using NorreZo.Domain;
using NorreZo.Utils.Mvvm;

namespace NorreZo.UiModules.SaveDialogModule
{
    public class SaveDialogModel : ViewModelBase
    {
        private DomainModel _domainModel;
        private string _destinitionFolder;

        internal SaveDialogModel(DomainModel domainModel)
        {
            DomainModel = domainModel;
        }

        public string DestinitionFolder
        {
            get { return _destinitionFolder; }
            set { _destinitionFolder = value;
            RaisePropertyChanged("DestinitionFolder");
            }
        }

        internal DomainModel DomainModel
        {
            get { return _domainModel; }
            set { _domainModel = value; }
        }
    }
}
