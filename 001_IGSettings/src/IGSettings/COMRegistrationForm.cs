/*
 * A Windows Forms dialog that installs or uninstalls the two COM+ packages built from
 * ABCImageMagick.dll and ABCQuickTime.dll, and picks the account they run under.
 * Properties.FromCommandLine turns switches into a settings object. The constructor stores it, and
 * CustomInitializeComponent uses it either to preset the account controls or to switch the wording
 * to uninstall. On load, the package paths are rebuilt and the checkboxes show which packages
 * ComRegistration reports as present. The OK button then uninstalls before it installs. When
 * Interactive is false, the checkboxes and account controls are bypassed in favour of the
 * command-line values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using ImageGlue7;

using CSCommon;
using Interop.COMAdmin;

namespace IGSettings
{
	/// <summary>
	/// COMRegistrationForm is a form to install ImageGlue components
	/// into COM+.
	/// </summary>
	public class COMRegistrationForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Settings taken from the command line or defaults; one instance is shared by every method
		/// of the form.
		/// </summary>
		public class Properties
		{
			public bool Install = false;
			public bool Uninstall = false;
			public bool Register = false;
			public bool Interactive = true;
			public string Location = "";
			public string User = InteractiveUser;
			public string Password = "";

			public ComPlusPackage AbcImageMagick;
			public ComPlusPackage AbcQuickTime;

			public bool PackageNotFoundIsError = true;

			static public Properties FromCommandLine(string[] args)
			{
				// An empty argument array yields null rather than a defaults object, so callers
				// must check before building the form.
				Properties p = (args.Length == 0) ? null : new Properties();
				if (p != null)
				{
					foreach (string s in args)
					{
						// Switches match case-insensitively and unknown ones are ignored; /Install
						// and /Uninstall can both be set in one run.
						if (String.Compare(s, "/Install", true, CultureInfo.InvariantCulture) == 0)
						{
							p.Install = true;
						}
						else if (String.Compare(s, "/Uninstall", true, CultureInfo.InvariantCulture) == 0)
						{
							p.Uninstall = true;
						}
						else if (String.Compare(s, "/Register", true, CultureInfo.InvariantCulture) == 0)
						{
							p.Register = true;
						}
						else if (s.Contains("="))
						{
							// Splitting into at most two parts keeps any later '=' in the value,
							// so "/Password=a=b" gives "a=b".
							string[] sTags = s.Split(new char[] { '=' }, 2);
							if (String.Compare(sTags[0], "/UILevel", true, CultureInfo.InvariantCulture) == 0)
							{
								int level = 0;
								try
								{
									// An unparsable level leaves 0, so only exactly 5 keeps
									// Interactive true: "/UILevel=5" gives true, while
									// "/UILevel=2" or "/UILevel=x" gives false; without /UILevel
									// it stays true.
									level = int.Parse(sTags[1]);
								}
								catch
								{
								}
								p.Interactive = (level == 5);
							}
							else if (String.Compare(sTags[0], "/Location", true, CultureInfo.InvariantCulture) == 0)
							{
								p.Location = sTags[1];
							}
							else if (String.Compare(sTags[0], "/User", true, CultureInfo.InvariantCulture) == 0)
							{
								// An empty value such as "/User=" keeps the default of Interactive
								// User.
								if (sTags[1].Length > 0)
									p.User = sTags[1];
							}
							else if (String.Compare(sTags[0], "/Password", true, CultureInfo.InvariantCulture) == 0)
							{
								if (sTags[1].Length > 0)
									p.Password = sTags[1];
							}
						}
					}

					// Packages are built after every argument is read, so /Location applies
					// wherever it appears.
					p.InitializePackages();
				}

				return p;
			}

			/// <summary>
			/// Also called from the Load handler, so the package paths always use the current
			/// Location.
			/// </summary>
			public void InitializePackages()
			{
				this.AbcImageMagick = new ComPlusPackage("ABCImageMagick.dll", Location);
				this.AbcQuickTime = new ComPlusPackage("ABCQuickTime.dll", Location);
			}
		}
		/// <summary>
		/// These account names are compared case-insensitively against Properties.User when the
		/// form is set up.
		/// </summary>
		static private readonly string InteractiveUser = "Interactive User";
		static private readonly string NetworkService = @"NT AUTHORITY\NetworkService";
		static private readonly string LocalService = @"NT AUTHORITY\LocalService";

		private Properties mProperties;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox cbImageMagick;
		private System.Windows.Forms.CheckBox cbQuickTime;
		private System.Windows.Forms.RadioButton rbInteractiveUser;
		private System.Windows.Forms.RadioButton rbThisUser;
		private System.Windows.Forms.TextBox tbUser;
		private Label label3;
		private Label label4;
		private TextBox tbConfirmPassword;
		private Label label5;
		private TextBox tbPassword;
		private Button btnInstall;
		private GroupBox identityBox;
		private GroupBox componentsBox;
		private RadioButton rbNetworkService;
		private RadioButton rbLocalService;
		private Label installLabel;
		private Label label2;
		private RadioButton rbSystemUser;
		private GroupBox systemUsersBox;
		private GroupBox thisUserBox;
		private Button btnCancel;

		/// <summary>
		/// inProperties must not be null. InitializeComponent must run first because
		/// CustomInitializeComponent uses the controls it creates.
		/// </summary>
		public COMRegistrationForm(Properties inProperties)
		{
			mProperties = inProperties;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			CustomInitializeComponent();
		}

		/// <summary>
		/// For install, a user matching one of the three built-in accounts selects that radio
		/// button. Any other name selects "This User" and fills the boxes. Setting
		/// rbThisUser.Checked fires rbThisUser_CheckedChanged, which clears the text boxes, so the
		/// text must be assigned after it. For uninstall, only the wording changes and the account
		/// group is disabled.
		/// </summary>
		private void CustomInitializeComponent()
		{
			if (mProperties.Install)
			{
				if (String.Compare(mProperties.User, NetworkService, true, CultureInfo.InvariantCulture) == 0)
				{
					systemUsersBox.Enabled = true;
					thisUserBox.Enabled = false;

					rbNetworkService.Checked = true;
				}
				else if (String.Compare(mProperties.User, LocalService, true, CultureInfo.InvariantCulture) == 0)
				{
					systemUsersBox.Enabled = true;
					thisUserBox.Enabled = false;

					rbLocalService.Checked = true;
				}
				else if (String.Compare(mProperties.User, InteractiveUser, true, CultureInfo.InvariantCulture) == 0)
				{
					systemUsersBox.Enabled = true;
					thisUserBox.Enabled = false;

					rbInteractiveUser.Checked = true;
				}
				else
				{
					systemUsersBox.Enabled = false;
					thisUserBox.Enabled = true;

					rbThisUser.Checked = true;
					tbUser.Text = mProperties.User;
					tbPassword.Text = mProperties.Password;
					tbConfirmPassword.Text = mProperties.Password;
				}
			}
			else if (mProperties.Uninstall)
			{
				this.Text = "Uninstall COM+ components.";
				btnInstall.Text = "Uninstall";
				installLabel.Text = "The following COM+ components will be uninstalled.";

				identityBox.Enabled = false;
			}
		}

		/// <summary>
		/// Install the selected ImageGlue COM+ components.
		/// </summary>
		public bool Install()
		{
			// With &= one failed package makes the result false, but both installs are still
			// attempted.
			bool fResult = true;

			// In non-interactive mode both packages install regardless of the checkboxes.
			if (!mProperties.Interactive || cbImageMagick.Checked)
			{
				fResult &= InstallApplication(mProperties.AbcImageMagick.Name, mProperties.AbcImageMagick.FullPath);
			}

			if (!mProperties.Interactive || cbQuickTime.Checked)
			{
				fResult &= InstallApplication(mProperties.AbcQuickTime.Name, mProperties.AbcQuickTime.FullPath);
			}

			return fResult;
		}

		/// <summary>
		/// Uninstall the ImageGlue COM+ Components.
		/// </summary>
		public void Uninstall()
		{
			// Uninstall the Selected COM+ components.
			DeleteApplication(mProperties.AbcImageMagick.Name, mProperties.Interactive, mProperties.PackageNotFoundIsError);
			// Both packages are removed whatever the checkboxes say; messages appear only in
			// interactive mode.
			DeleteApplication(mProperties.AbcQuickTime.Name, mProperties.Interactive, mProperties.PackageNotFoundIsError);
		}

		/// <summary>
		/// Display a list of ImageGlue COM+ components.
		/// </summary>
		public static void ListApps()
		{
			// Display a list of installed ImageGlue COM+ components.
			ComRegistration package = new ComRegistration();
			package.List();
		}

		/// <summary>
		/// Exists returning non-null marks a package as installed. Any failure reports the error
		/// and closes the form.
		/// </summary>
		private void COMRegistrationForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				mProperties.InitializePackages();

				ComRegistration package = new ComRegistration();

				cbImageMagick.Checked = package.Exists(mProperties.AbcImageMagick.Name) != null;
				cbQuickTime.Checked = package.Exists(mProperties.AbcQuickTime.Name) != null;
			}
			catch (Exception ex)
			{
				MessageBox.Show(String.Format("Could not determine what packages were installed {0}.", ex.Message));
				this.Close();
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			bool fResult = true;

			// Uninstall runs before Install, so passing both flags reinstalls. The uninstall
			// outcome never stops the form from closing, and with neither flag set the form simply
			// closes.
			if (mProperties.Uninstall)
			{
				Uninstall();
			}

			if (mProperties.Install)
			{
				fResult = Install();
			}

			// Close the form if everything was okay, if there was a problem we want to stay open so the
			// user has the chance to recover.
			if (fResult)
				Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void COMRegistrationForm_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		/// <summary>
		/// Delete returning false means the package was not found. That is reported only when
		/// showError and packageNotFoundIsError are both true. Exceptions are caught and shown only
		/// when showError is set, and the cursor is restored in every case.
		/// </summary>
		private void DeleteApplication(string inName, bool showError, bool packageNotFoundIsError)
		{
			// Set the cursor to an hourglass while we do this operation.
			Cursor savedCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				// Create a ComRegistration object and call its Delete() method to remove
				// the named package.
				ComRegistration package = new ComRegistration();
				if (!package.Delete(inName) && showError && packageNotFoundIsError)
				{
					MessageBox.Show(String.Format("Could not uninstall {0}, not found.", inName));
				}
			}
			catch (Exception ex)
			{
				if (showError)
				{
					MessageBox.Show(String.Format("Could not uninstall {0}, {1}.", inName, ex.Message));
				}
			}
			finally
			{
				// Restore the cursor.
				Cursor.Current = savedCursor;
			}
		}

		/// <summary>
		/// Add returning false counts as already installed and still yields true, so the form can
		/// close. An exception triggers a silent delete of the named package and yields false,
		/// which keeps the form open.
		/// </summary>
		private bool InstallApplication(string inName, string inDllPath)
		{
			// Set the cursor to an hourglass while we do this operation.
			Cursor savedCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				// Create a ComRegistration object and call its Add() method to add
				// the named package.
				ComRegistration package = new ComRegistration();
				ComRegistration.ApplicationProps props = new ComRegistration.ApplicationProps();
				props.DLL = inDllPath;
				props.Name = inName;
				props.Description = inName;
				props.Identity = GetIdentity();
				props.Password = GetPassword();
				if (!package.Add(props))
				{
					if (mProperties.Interactive)
					{
						MessageBox.Show(String.Format("Could not install {0}, already installed.", inName));
					}

					return true;
				}

				return true;
			}
			catch (Exception ex)
			{
				DeleteApplication(inName, false, true);
				if (mProperties.Interactive)
				{
					// The inner exception's stack trace is preferred when there is one.
					MessageBox.Show(String.Format("Could not install {0}, {1}.\nStack trace:\n{2}", inName, ex.Message, (ex.InnerException == null) ? ex.StackTrace : ex.InnerException.StackTrace));
				}
			}
			finally
			{
				// Restore the cursor.
				Cursor.Current = savedCursor;
			}

			return false;
		}

		/// <summary>
		/// In interactive mode the radio buttons decide, falling back to Interactive User if no
		/// system account is checked. Otherwise Properties.User is used as given.
		/// </summary>
		private string GetIdentity()
		{
			if (mProperties.Interactive)
			{
				if (rbSystemUser.Checked)
				{
					if (rbInteractiveUser.Checked)
						return InteractiveUser;
					else if (rbLocalService.Checked)
						return LocalService;
					else if (rbNetworkService.Checked)
						return NetworkService;
				}
				else if (rbThisUser.Checked)
				{
					return tbUser.Text;
				}

				return InteractiveUser;
			}
			else
			{
				return mProperties.User;
			}
		}

		/// <summary>
		/// System accounts get an empty password; only "This User" supplies one in interactive
		/// mode.
		/// </summary>
		private string GetPassword()
		{
			if (mProperties.Interactive)
			{
				if (rbThisUser.Checked)
				{
					return tbPassword.Text;
				}

				return "";
			}
			else
			{
				return mProperties.Password;
			}
		}

		private void rbSystemUser_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbSystemUser.Checked)
			{
				// Switching account type wipes the typed user name and passwords.
				tbUser.Clear();
				tbPassword.Clear();
				tbConfirmPassword.Clear();

				systemUsersBox.Enabled = true;
				thisUserBox.Enabled = false;
			}
		}

		private void rbThisUser_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbThisUser.Checked)
			{
				tbUser.Clear();
				tbPassword.Clear();
				tbConfirmPassword.Clear();

				systemUsersBox.Enabled = false;
				thisUserBox.Enabled = true;
			}
		}

		/// <summary>
		/// The check is case-sensitive. On a mismatch focus moves to tbPassword, but e.Cancel is
		/// left unset.
		/// </summary>
		private void tbConfirmPassword_Validating(object sender, CancelEventArgs e)
		{
			if (String.Compare(tbPassword.Text, tbConfirmPassword.Text, false, CultureInfo.InvariantCulture) != 0)
			{
				if (mProperties.Interactive)
				{
					MessageBox.Show("Passwords don't match.");
				}

				tbPassword.Focus();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Starts with both components checked, System Account and Interactive User selected, and
		/// thisUserBox disabled. btnCancel is the form's CancelButton, so Escape triggers it.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbImageMagick = new System.Windows.Forms.CheckBox();
			this.cbQuickTime = new System.Windows.Forms.CheckBox();
			this.rbInteractiveUser = new System.Windows.Forms.RadioButton();
			this.rbThisUser = new System.Windows.Forms.RadioButton();
			this.tbUser = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tbConfirmPassword = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.btnInstall = new System.Windows.Forms.Button();
			this.identityBox = new System.Windows.Forms.GroupBox();
			this.thisUserBox = new System.Windows.Forms.GroupBox();
			this.rbSystemUser = new System.Windows.Forms.RadioButton();
			this.systemUsersBox = new System.Windows.Forms.GroupBox();
			this.rbNetworkService = new System.Windows.Forms.RadioButton();
			this.rbLocalService = new System.Windows.Forms.RadioButton();
			this.componentsBox = new System.Windows.Forms.GroupBox();
			this.installLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.identityBox.SuspendLayout();
			this.thisUserBox.SuspendLayout();
			this.systemUsersBox.SuspendLayout();
			this.componentsBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbImageMagick
			// 
			this.cbImageMagick.AutoSize = true;
			this.cbImageMagick.Checked = true;
			this.cbImageMagick.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbImageMagick.Location = new System.Drawing.Point(21, 19);
			this.cbImageMagick.Name = "cbImageMagick";
			this.cbImageMagick.Size = new System.Drawing.Size(111, 17);
			this.cbImageMagick.TabIndex = 1;
			this.cbImageMagick.Text = "ABCImageMagick";
			this.cbImageMagick.UseVisualStyleBackColor = true;
			// 
			// cbQuickTime
			// 
			this.cbQuickTime.AutoSize = true;
			this.cbQuickTime.Checked = true;
			this.cbQuickTime.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbQuickTime.Location = new System.Drawing.Point(21, 42);
			this.cbQuickTime.Name = "cbQuickTime";
			this.cbQuickTime.Size = new System.Drawing.Size(98, 17);
			this.cbQuickTime.TabIndex = 2;
			this.cbQuickTime.Text = "ABCQuickTime";
			this.cbQuickTime.UseVisualStyleBackColor = true;
			// 
			// rbInteractiveUser
			// 
			this.rbInteractiveUser.AutoSize = true;
			this.rbInteractiveUser.Checked = true;
			this.rbInteractiveUser.Location = new System.Drawing.Point(11, 19);
			this.rbInteractiveUser.Name = "rbInteractiveUser";
			this.rbInteractiveUser.Size = new System.Drawing.Size(237, 17);
			this.rbInteractiveUser.TabIndex = 1;
			this.rbInteractiveUser.TabStop = true;
			this.rbInteractiveUser.Text = "Interactive User - The current logged on user";
			this.rbInteractiveUser.UseVisualStyleBackColor = true;
			// 
			// rbThisUser
			// 
			this.rbThisUser.AutoSize = true;
			this.rbThisUser.Location = new System.Drawing.Point(10, 137);
			this.rbThisUser.Name = "rbThisUser";
			this.rbThisUser.Size = new System.Drawing.Size(73, 17);
			this.rbThisUser.TabIndex = 1;
			this.rbThisUser.Text = "This User:";
			this.rbThisUser.UseVisualStyleBackColor = true;
			this.rbThisUser.CheckedChanged += new System.EventHandler(this.rbThisUser_CheckedChanged);
			// 
			// tbUser
			// 
			this.tbUser.Location = new System.Drawing.Point(105, 13);
			this.tbUser.Name = "tbUser";
			this.tbUser.Size = new System.Drawing.Size(232, 20);
			this.tbUser.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(8, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "User:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 69);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(94, 13);
			this.label4.TabIndex = 2;
			this.label4.Text = "Confirm Password:";
			// 
			// tbConfirmPassword
			// 
			this.tbConfirmPassword.Location = new System.Drawing.Point(106, 66);
			this.tbConfirmPassword.Name = "tbConfirmPassword";
			this.tbConfirmPassword.PasswordChar = '*';
			this.tbConfirmPassword.Size = new System.Drawing.Size(231, 20);
			this.tbConfirmPassword.TabIndex = 2;
			this.tbConfirmPassword.Validating += new System.ComponentModel.CancelEventHandler(this.tbConfirmPassword_Validating);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(8, 43);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 13);
			this.label5.TabIndex = 1;
			this.label5.Text = "Password:";
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(105, 40);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new System.Drawing.Size(232, 20);
			this.tbPassword.TabIndex = 1;
			// 
			// btnInstall
			// 
			this.btnInstall.Location = new System.Drawing.Point(272, 433);
			this.btnInstall.Name = "btnInstall";
			this.btnInstall.Size = new System.Drawing.Size(75, 23);
			this.btnInstall.TabIndex = 4;
			this.btnInstall.Text = "OK";
			this.btnInstall.UseVisualStyleBackColor = true;
			this.btnInstall.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// identityBox
			// 
			this.identityBox.Controls.Add(this.thisUserBox);
			this.identityBox.Controls.Add(this.rbSystemUser);
			this.identityBox.Controls.Add(this.rbThisUser);
			this.identityBox.Controls.Add(this.systemUsersBox);
			this.identityBox.Location = new System.Drawing.Point(33, 145);
			this.identityBox.Name = "identityBox";
			this.identityBox.Size = new System.Drawing.Size(395, 272);
			this.identityBox.TabIndex = 3;
			this.identityBox.TabStop = false;
			this.identityBox.Text = "Account";
			// 
			// thisUserBox
			// 
			this.thisUserBox.Controls.Add(this.tbConfirmPassword);
			this.thisUserBox.Controls.Add(this.tbPassword);
			this.thisUserBox.Controls.Add(this.label5);
			this.thisUserBox.Controls.Add(this.label4);
			this.thisUserBox.Controls.Add(this.tbUser);
			this.thisUserBox.Controls.Add(this.label3);
			this.thisUserBox.Enabled = false;
			this.thisUserBox.Location = new System.Drawing.Point(21, 160);
			this.thisUserBox.Name = "thisUserBox";
			this.thisUserBox.Size = new System.Drawing.Size(352, 97);
			this.thisUserBox.TabIndex = 2;
			this.thisUserBox.TabStop = false;
			// 
			// rbSystemUser
			// 
			this.rbSystemUser.AutoSize = true;
			this.rbSystemUser.Checked = true;
			this.rbSystemUser.Location = new System.Drawing.Point(10, 22);
			this.rbSystemUser.Name = "rbSystemUser";
			this.rbSystemUser.Size = new System.Drawing.Size(105, 17);
			this.rbSystemUser.TabIndex = 0;
			this.rbSystemUser.TabStop = true;
			this.rbSystemUser.Text = "System Account:";
			this.rbSystemUser.UseVisualStyleBackColor = true;
			this.rbSystemUser.CheckedChanged += new System.EventHandler(this.rbSystemUser_CheckedChanged);
			// 
			// systemUsersBox
			// 
			this.systemUsersBox.Controls.Add(this.rbNetworkService);
			this.systemUsersBox.Controls.Add(this.rbLocalService);
			this.systemUsersBox.Controls.Add(this.rbInteractiveUser);
			this.systemUsersBox.Location = new System.Drawing.Point(21, 37);
			this.systemUsersBox.Name = "systemUsersBox";
			this.systemUsersBox.Size = new System.Drawing.Size(352, 94);
			this.systemUsersBox.TabIndex = 2;
			this.systemUsersBox.TabStop = false;
			// 
			// rbNetworkService
			// 
			this.rbNetworkService.AutoSize = true;
			this.rbNetworkService.Location = new System.Drawing.Point(11, 65);
			this.rbNetworkService.Name = "rbNetworkService";
			this.rbNetworkService.Size = new System.Drawing.Size(323, 17);
			this.rbNetworkService.TabIndex = 3;
			this.rbNetworkService.Text = "Network Service - Built-in service account with network access";
			this.rbNetworkService.UseVisualStyleBackColor = true;
			// 
			// rbLocalService
			// 
			this.rbLocalService.AutoSize = true;
			this.rbLocalService.Location = new System.Drawing.Point(11, 42);
			this.rbLocalService.Name = "rbLocalService";
			this.rbLocalService.Size = new System.Drawing.Size(209, 17);
			this.rbLocalService.TabIndex = 2;
			this.rbLocalService.Text = "Local Service - Built-in service account";
			this.rbLocalService.UseVisualStyleBackColor = true;
			// 
			// componentsBox
			// 
			this.componentsBox.Controls.Add(this.cbImageMagick);
			this.componentsBox.Controls.Add(this.cbQuickTime);
			this.componentsBox.Location = new System.Drawing.Point(30, 38);
			this.componentsBox.Name = "componentsBox";
			this.componentsBox.Size = new System.Drawing.Size(398, 69);
			this.componentsBox.TabIndex = 1;
			this.componentsBox.TabStop = false;
			this.componentsBox.Text = "Components:";
			// 
			// installLabel
			// 
			this.installLabel.AutoSize = true;
			this.installLabel.Location = new System.Drawing.Point(30, 13);
			this.installLabel.Name = "installLabel";
			this.installLabel.Size = new System.Drawing.Size(200, 13);
			this.installLabel.TabIndex = 0;
			this.installLabel.Text = "Enable the following COM+ Components.";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(27, 119);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(259, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "The components will run under the following account.";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(353, 433);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// COMRegistrationForm
			// 
			this.AcceptButton = this.btnInstall;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(465, 471);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.installLabel);
			this.Controls.Add(this.btnInstall);
			this.Controls.Add(this.identityBox);
			this.Controls.Add(this.componentsBox);
			this.Name = "COMRegistrationForm";
			this.Text = "COM+ Components";
			this.Load += new System.EventHandler(this.COMRegistrationForm_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.COMRegistrationForm_FormClosed);
			this.identityBox.ResumeLayout(false);
			this.identityBox.PerformLayout();
			this.thisUserBox.ResumeLayout(false);
			this.thisUserBox.PerformLayout();
			this.systemUsersBox.ResumeLayout(false);
			this.systemUsersBox.PerformLayout();
			this.componentsBox.ResumeLayout(false);
			this.componentsBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
