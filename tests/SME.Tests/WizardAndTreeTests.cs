/*
 * Two xUnit tests drive the wizard frame and the check tree through small implementations of their
 * page and provider interfaces. Page links to its successor through Next and keeps its own
 * SMWzPageMetadata in Tag, so the wizard's Next and Back buttons work through ActionNext and
 * ActionBack. Provider builds the tree metadata by deserializing an XML string and supplies a root
 * with two children plus lists of 16-pixel bitmaps. Each test builds its controls inside Ui.Run.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using SMUIBaseLib;
using Xunit;

namespace SME.Tests
{
    // 001's wizard frame and check tree, as the snap-ins' wizards use them.
    public class WizardAndTreeTests
    {
        class Page : UserControl, ISMWizardPageEx
        {
            public SMWizBaseEx Wz; public Page Next; public string Title;
            /// <summary>
            /// ActionNext, ActionBack and the first test all read this metadata back by casting
            /// Tag, so Tag must keep holding it.
            /// </summary>
            public Page(string title) { Title = title; Tag = new SMWzPageMetadata(this); }
            public void Initialize(SMWizBaseEx smWz) { Wz = smWz; }
            public void OnActivatePage() { }
            /// <summary>
            /// The current panel is hidden before Next is added, so only one page stays visible.
            /// </summary>
            public void ActionNext() { ((SMWzPageMetadata)Tag).m_panelCurrent.Visible = false; Wz.AddtoWizard(this, Next); }
            /// <summary>
            /// The page to return to is taken from m_wzPrev in this page's metadata.
            /// </summary>
            public void ActionBack() { SMWzPageMetadata m = (SMWzPageMetadata)Tag; m.m_panelCurrent.Visible = false; Wz.ShowWizardPage(m.m_wzPrev, true); }
            public void ActionHelp() { }
            public bool ActionCancel() { return true; }
            public bool ActionFinish() { return true; }
            public string PageTitle { get { return Title; } }
            /// <summary>
            /// Next shows only when a successor exists, and Back and Finish only when it does not.
            /// So page one shows Next, and page two shows Back and Finish.
            /// </summary>
            public bool ShowBack { get { return Next == null; } }
            public bool ShowNext { get { return Next != null; } }
            public bool ShowCancel { get { return true; } }
            public bool ShowHelp { get { return false; } }
            public bool ShowFinish { get { return Next == null; } }
        }

        class Provider : ISMTreeProvider
        {
            public SMTreeMetadata GetTreeMetadata()
            {
                // Node type sg has ChildDep true and db has ParentDep true. The check-state
                // indices 0 to 3 must fit the four state images.
                string xml = "<SMTreeMetadata><Check>true</Check><ChIndex>1</ChIndex><UnChIndex>0</UnChIndex><ChDisIndex>3</ChDisIndex><UnChDisIndex>2</UnChDisIndex><NodeTypes>"
                    + "<SMNodeType><TypeName>sg</TypeName><Index>0</Index><SelIndex>0</SelIndex><CheckBox>true</CheckBox><CheckBoxEnabled>true</CheckBoxEnabled><ParentDep>false</ParentDep><ChildDep>true</ChildDep></SMNodeType>"
                    + "<SMNodeType><TypeName>db</TypeName><Index>1</Index><SelIndex>1</SelIndex><CheckBox>true</CheckBox><CheckBoxEnabled>true</CheckBoxEnabled><ParentDep>true</ParentDep><ChildDep>false</ChildDep></SMNodeType>"
                    + "</NodeTypes></SMTreeMetadata>";
                return (SMTreeMetadata)new XmlSerializer(typeof(SMTreeMetadata)).Deserialize(new StringReader(xml));
            }
            public SMNode GetRootData()
            {
                SMNode root = new SMNode { m_strNodeName = "SG1", m_strType = "sg", m_lstList = new Dictionary<string, string> { { "Name", "SG1" } } };
                // The root gets two db children, DB0 and DB1, each with a null child list.
                for (int i = 0; i < 2; i++)
                    root.m_lstChildren.Add(new SMNode { m_strNodeName = "DB" + i, m_strType = "db", m_lstChildren = null, m_lstList = new Dictionary<string, string> { { "Name", "DB" + i } } });
                return root;
            }
            /// <summary>
            /// Two images cover node indices 0 and 1. Four cover the state indices named in the
            /// metadata.
            /// </summary>
            public ImageList GetImageList() { return Images(2); }
            public ImageList GetStateImageList() { return Images(4); }
            public ISMList GetListView() { return null; }
            static ImageList Images(int n) { ImageList l = new ImageList(); for (int i = 0; i < n; i++) l.Images.Add(new Bitmap(16, 16)); return l; }
        }

        [Fact]
        public void NextShowsTheFollowingPageAndBackReturns()
        {
            Ui.Run(ui =>
            {
                SMWizBaseEx wz = new SMWizBaseEx();
                wz.InitializeWizard("Test wizard", "Header");
                Page one = new Page("One"), two = new Page("Two");
                one.Next = two;
                wz.InitializeControls(new Dictionary<string, Control> { { "one", one }, { "two", two } });
                // The start page's metadata is taken from its Tag, the same object ActionBack
                // later reads.
                wz.StartPageMetadata = (SMWzPageMetadata)one.Tag;
                wz.Show();
                wz.ShowWizardPage(wz.StartPageMetadata);
                Assert.True(wz.btnNext.Visible);

                // The click is expected to hide page one and show page two, which the asserts
                // check by title and visibility.
                wz.btnNext.PerformClick();
                Assert.Equal("Two", wz.labelWzPage.Text);
                Assert.True(two.Visible);
                Assert.False(one.Visible);

                wz.btnBack.PerformClick();
                Assert.Equal("One", wz.labelWzPage.Text);
                Assert.True(one.Visible);
                wz.Close();
            });
        }

        [Fact]
        public void TreeLoadsFromMetadataAndCheckStatesFollowTheirDependencies()
        {
            Ui.Run(ui =>
            {
                SMTree tree = new SMTree();
                ISMTree itree = tree;
                itree.TreeProvider = new Provider();
                itree.InitializeCtrl();
                Assert.Single(tree.Nodes);
                Assert.Equal(2, tree.Nodes[0].Nodes.Count);

                // Both children are checked before UpdateParentTree runs on the last one. The
                // assert then expects the sg root to be checked.
                tree.SetCheckState(tree.Nodes[0].Nodes[0], true);
                tree.SetCheckState(tree.Nodes[0].Nodes[1], true);
                tree.UpdateParentTree(tree.Nodes[0].Nodes[1], true);
                Assert.True(tree.IsChecked(tree.Nodes[0]));

                // Unchecking the root through UpdateContainment is expected to clear its first
                // child as well.
                tree.UpdateContainment(tree.Nodes[0], false);
                Assert.False(tree.IsChecked(tree.Nodes[0].Nodes[0]));
            });
        }
    }
}
