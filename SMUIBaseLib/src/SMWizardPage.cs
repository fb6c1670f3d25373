using System;
using System.Windows.Forms;

namespace SMUIBaseLib
{
    /// <summary>
    /// Kept in a wizard page's Tag: the page's control and its links to the pages before and after
    /// it in the chain the user has walked.
    /// </summary>
    public class SMWzPageMetadata
    {
        public Control m_panelCurrent;
        public SMWzPageMetadata m_wzNext;
        public SMWzPageMetadata m_wzPrev;

        public SMWzPageMetadata(Control panelCurrent)
        {
            m_panelCurrent = panelCurrent;
        }
    }

    /// <summary>
    /// A page of an SMWizBase wizard. The wizard hands each button click to the current page.
    /// </summary>
    public interface ISMWizardPage
    {
        void Initialize(SMWizBase smWz);
        void OnActivatePage();
        void ActionNext();
        void ActionBack();
        void ActionHelp();
        bool ActionCancel();
        bool ActionFinish();
        string PageTitle { get; }
        string NavigationID { get; }
        bool ShowBack { get; }
        bool ShowNext { get; }
        bool ShowCancel { get; }
        bool ShowHelp { get; }
        bool ShowFinish { get; }
    }

    /// <summary>
    /// A page of an SMWizBaseEx wizard.
    /// </summary>
    public interface ISMWizardPageEx
    {
        void Initialize(SMWizBaseEx smWz);
        void OnActivatePage();
        void ActionNext();
        void ActionBack();
        void ActionHelp();
        bool ActionCancel();
        bool ActionFinish();
        string PageTitle { get; }
        bool ShowBack { get; }
        bool ShowNext { get; }
        bool ShowCancel { get; }
        bool ShowHelp { get; }
        bool ShowFinish { get; }
    }
}
