/*
 * Builds a Person holding a nested Address, a null Nickname and a tag list, shows it in
 * frmResults, prints a line when the window closes, and runs that form as the application's
 * message loop.
 */
namespace Example
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using PluginTester;

	// A caller's part: it makes a result object and shows it in frmResults.
	public class Address
	{
		public string City { get { return "Springfield"; } }
	}

	public class Person
	{
		public string Name { get { return "Ada"; } }
		public Address Home { get { return new Address(); } }
		public string Nickname { get { return null; } }
		public List<string> Tags { get { return new List<string> { "engineer", "writer" }; } }
	}

	public class Program
	{
		/// <summary>
		/// Windows Forms needs the UI thread to be a single-threaded apartment.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			frmResults form = new frmResults(new Person());
			form.FormClosed += sender => Console.WriteLine("Results window closed.");
			Application.Run(form);
		}
	}
}
