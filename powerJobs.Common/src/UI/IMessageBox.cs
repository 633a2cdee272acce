using System.Windows.Forms;

namespace powerJobs.Common.UI {
	/// <summary>
	/// Mockable replacement for MessageBox.Show.
	/// </summary>
	public interface IMessageBox {
		//wrap static external dependency into interface to be able to mock
		DialogResult Show(string msg, string title, MessageBoxButtons buttons, MessageBoxIcon icon);
		/// <summary>
		/// Same as above, but also chooses the default button.
		/// </summary>
		DialogResult Show(string msg, string title, MessageBoxButtons buttons, MessageBoxIcon icon
			, MessageBoxDefaultButton button);
	}
}
