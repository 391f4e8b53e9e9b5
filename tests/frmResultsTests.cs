/*
 * Tests frmResults through its constructor and its TreeView named treeView: each test builds the
 * form around an object or control, shows it, checks node texts and closes it. Sample's properties
 * cover a string, a null, a throwing getter, a nested class, a list holding a null and an
 * iterator.
 */
namespace PluginTester.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using Xunit;

	public class Inner
	{
		public string Text { get { return "inner"; } }
	}

	public class Sample
	{
		public string Name { get { return "n"; } }
		public object Missing { get { return null; } }
		public int Broken { get { throw new InvalidOperationException(); } }
		public Inner Child { get { return new Inner(); } }
		public List<string> Items { get { return new List<string> { "a", null }; } }
		public IEnumerable<string> Lazy { get { yield return "b"; } }
	}

	public class frmResultsTests
	{
		/// <summary>
		/// Searches only the form's direct children; indexing [0] throws if no control has that
		/// name.
		/// </summary>
		static TreeView Tree(Form form)
		{
			return (TreeView)form.Controls.Find("treeView", false)[0];
		}

		static string[] Texts(TreeNode node)
		{
			return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
		}

		static TreeNode Child(TreeNode node, string text)
		{
			// Single throws unless exactly one child starts with the prefix, so prefixes must be
			// unique among siblings.
			return node.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith(text));
		}

		[Fact]
		public void ObjectResultListsItsProperties()
		{
			using (frmResults form = new frmResults(new Sample()))
			{
				form.Show();
				TreeView tree = Tree(form);
				Assert.True(tree.Visible);
				TreeNode root = tree.Nodes[0];
				Assert.Equal("Sample", root.Text);
				string[] texts = Texts(root);
				Assert.Contains("Name:  n", texts);
				Assert.Contains("Missing:  Null", texts);
				Assert.DoesNotContain(texts, t => t.StartsWith("Broken"));
				// Five of Sample's six properties are listed, because Broken's throwing getter is
				// left out rather than failing the whole tree.
				Assert.Equal(5, texts.Length);
				form.Close();
			}
		}

		[Fact]
		public void ExpandingFillsClassValueOnce()
		{
			using (frmResults form = new frmResults(new Sample()))
			{
				form.Show();
				TreeNode child = Child(Tree(form).Nodes[0], "Child:");
				// Until it is expanded, a class-typed value holds a single PlaceHolder child.
				Assert.Equal(new[] { "PlaceHolder" }, Texts(child));
				child.Expand();
				Assert.Equal(new[] { "Text:  inner" }, Texts(child));
				TreeNode filled = child.Nodes[0];
				child.Collapse();
				child.Expand();
				// Assert.Same shows that the second expand keeps the node built the first time.
				Assert.Same(filled, child.Nodes.Cast<TreeNode>().Single());
				form.Close();
			}
		}

		[Fact]
		public void ExpandingCollectionListsItems()
		{
			using (frmResults form = new frmResults(new Sample()))
			{
				form.Show();
				TreeNode items = Child(Tree(form).Nodes[0], "Items:");
				items.Expand();
				TreeNode first = Child(items, "[0]  a");
				// The item node already has its properties without being expanded, so the string
				// "a" shows Length 1.
				Assert.Contains("Length:  1", Texts(first));
				Assert.Empty(Child(items, "[1]  Null").Nodes);
				TreeNode lazy = Child(Tree(form).Nodes[0], "Lazy:");
				lazy.Expand();
				// An iterator property expands into indexed items just as the list does.
				Assert.Contains("[0]  b", Texts(lazy));
				form.Close();
			}
		}

		[Fact]
		public void ControlResultFillsForm()
		{
			Label label = new Label();
			using (frmResults form = new frmResults(label))
			{
				form.Show();
				// A Control result is placed on the form and docked to fill it, and the tree is
				// hidden.
				Assert.Same(form, label.Parent);
				Assert.True(label.Visible);
				Assert.Equal(DockStyle.Fill, label.Dock);
				Assert.False(Tree(form).Visible);
				form.Close();
			}
		}

		[Fact]
		public void ClosingTellsSubscriberAndClosesWithoutOne()
		{
			int calls = 0;
			frmResults form = new frmResults(new Sample());
			form.FormClosed += sender => calls++;
			form.Show();
			form.Close();
			Assert.Equal(1, calls);

			// With no subscriber, closing still works, and a shown form closed this way is
			// disposed.
			form = new frmResults(new Sample());
			form.Show();
			form.Close();
			Assert.True(form.IsDisposed);
		}
	}
}
