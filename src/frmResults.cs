/*
 * Shows a result object in a fixed tool window. A Control result is docked to fill the form;
 * anything else appears as a tree of its public properties and, for enumerables, its items.
 * Class-typed property nodes get a "PlaceHolder" child so they show an expand button, and the
 * BeforeExpand handler replaces it with real children by reflecting over the node's Tag. Closing
 * raises FormClosed and ignores any exception from it.
 */
namespace PluginTester
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Reflection;

	public class frmResults : System.Windows.Forms.Form
	{
		public delegate void FormClosedHandler(object sender);
		public event FormClosedHandler FormClosed;
		private TreeView treeView;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmResults(object Result)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Type resultType = Result.GetType();

			// A Control result is shown directly; the tree added by InitializeComponent stays
			// hidden behind it.
			if (typeof(Control).IsAssignableFrom(resultType))
			{
				Control cResult = (Control)Result;
				Controls.Add(cResult);
				cResult.Location = new Point(0, 0);
				cResult.Name = "result";
				cResult.Size = new System.Drawing.Size(416, 512);
				cResult.TabIndex = 0;
				cResult.Dock = DockStyle.Fill;
				cResult.Visible = true;
			}
			else
			{
				treeView.Visible = true;
				TreeNode tn = new TreeNode(resultType.Name);
				treeView.Nodes.Add(tn);
				AddToTree(Result, tn);
				treeView.Nodes[0].Expand();

			}
		}

		/// <summary>
		/// Adds one child node per public property of ResultProperty, labelled "Name:  value" and
		/// tagged with the value. A property whose getter throws, such as an indexer read without
		/// arguments, is skipped and its message is written to the console.
		/// </summary>
		public void AddToTree(object ResultProperty, TreeNode Node)
		{
			Type tProp = ResultProperty.GetType();

			PropertyInfo[] objInfos = tProp.GetProperties();

			IEnumerator i = objInfos.GetEnumerator();
			i.Reset();

			while (i.MoveNext())
			{
				PropertyInfo obj = i.Current as PropertyInfo;

				System.Object objValue    = null;
				Type          objType     = null;

				try
				{
					TreeNode tn;

					if (obj.GetValue(ResultProperty, null) == null)
					{
						tn = new TreeNode(obj.Name + ":  Null");
						tn.Tag = obj.GetValue(ResultProperty, null);
					}
					else
					{
						objValue  = obj.GetValue(ResultProperty, null);
						objType   = objValue.GetType();

						tn = new TreeNode(obj.Name + ":  " + obj.GetValue(ResultProperty, null).ToString());
						tn.Tag = obj.GetValue(ResultProperty, null);
					}

					if (objType != null)
					{
						// Strings count as classes here, so they also get a placeholder. Value
						// types become leaves.
						if (objType.IsClass==true)
						{
							tn.Nodes.Add("PlaceHolder");
						}
					}
					Node.Nodes.Add(tn);
				}
				catch (Exception E)
				{
					Console.WriteLine(E.Message);
				}
			}

			// Enumerables also list each item as "[index]  text" and are expanded at once rather
			// than lazily; a string "ab" adds "[0]  a" and "[1]  b".
			if (tProp.IsArray || tProp.GetInterface("System.Collections.IEnumerable") !=null)
			{
				IEnumerable collection = ResultProperty as IEnumerable;
				IEnumerator j = collection.GetEnumerator();

				int index = 0;

				while (j.MoveNext())
				{
					object current = j.Current;
					TreeNode tn = new TreeNode( String.Concat("[", index, "]  ", current == null ? "Null" : current.ToString()) );
					Node.Nodes.Add(tn);
					if (current != null)
						AddToTree(current, tn);

					index++;
				}
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeView = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.ImageIndex = -1;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = -1;
			this.treeView.Size = new System.Drawing.Size(416, 512);
			this.treeView.TabIndex = 0;
			this.treeView.Visible = false;
			this.treeView.BeforeExpand += new TreeViewCancelEventHandler(this.treeView_BeforeExpand);
			// 
			// frmResults
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(418, 514);
			this.Controls.Add(this.treeView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmResults";
			this.ShowInTaskbar = false;
			this.Text = "Results";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmResults_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// Children are built only while the first child is the placeholder. Removing it means
			// later expansions leave the node as it is.
			if (e.Node.Nodes.Count > 0)
			{
				if (e.Node.Nodes[0].Text == "PlaceHolder")
				{
					if (e.Node.Tag != null)
					{
						e.Node.Nodes.RemoveAt(0);
						AddToTree(e.Node.Tag, e.Node);
					}
					else
					{
						e.Node.Nodes.RemoveAt(0);
					}
				}
			}
		}

		private void frmResults_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// With no subscriber this throws, and the empty catch swallows it so the close
				// still proceeds.
				FormClosed(sender);
			}
			catch {}
			e.Cancel = false;
		}
	}
}
