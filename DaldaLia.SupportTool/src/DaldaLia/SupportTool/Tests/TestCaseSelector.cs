/*
 * Chooses the DataTemplate for a tab object by its runtime type. Summary and import tabs get the
 * text template, report, log and processes tabs the list template, and export tabs the tree
 * template. The three templates are supplied through its properties, and any other object gets
 * null, which leaves WPF's default presentation.
 */
using System.Windows;
using System.Windows.Controls;
namespace DaldaLia.SupportTool.Tests {
    #region Template Selector
    internal sealed class TestCaseSelector : DataTemplateSelector {
        private DataTemplate textTemplate;
        private DataTemplate listTemplate;
        private DataTemplate treeTemplate;

        #region Construtores
        public TestCaseSelector() {
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Returns whatever template property is set for the matching category, so a category whose
        /// property is unset also yields null.
        /// </summary>
        public override DataTemplate SelectTemplate(object tTestCase, DependencyObject sDpObject) {
            if ((tTestCase is SummaryTab || tTestCase is ImportTab)) {
                return TextTemplate;
            }
            else if ((tTestCase is ReportTab || tTestCase is LogTab || tTestCase is ProcessesTab)) {
                return ListTemplate;
            }
            else if ((tTestCase is ExportTab)) {
                return TreeTemplate;
            }
            else {
                return null;
            }
        }

        #endregion

        #region Propriedades

        public DataTemplate TextTemplate {
            get {
                return textTemplate;
            }
            set {
                textTemplate = value;
            }
        }

        public DataTemplate ListTemplate {
            get {
                return listTemplate;
            }
            set {
                this.listTemplate = value;
            }
        }

        public DataTemplate TreeTemplate {
            get {
                return treeTemplate;
            }
            set {
                treeTemplate = value;
            }
        }

        #endregion
    }

    #endregion
}
