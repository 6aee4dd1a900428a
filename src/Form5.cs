/*
 * Shows the privacy statement in its own window as read-only, scrollable text.
 */
using System.Windows.Forms;

namespace Win11EasyConfig
{
    /// <summary>
    /// 隐私声明
    /// </summary>
    public partial class Form5 : Form
    {
        public Form5()
        {
            InitializeComponent();
        }
    }
}
