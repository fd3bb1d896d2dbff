/*
 * Holds program-wide static state and helpers for a Windows Forms program. The constructor resets
 * flags and URLs, then calls GetAssemblyAttributes, which fills the metadata strings from the
 * executing assembly's attributes and derives pName from the title. IsInt32 and IsDouble test
 * input by catching parse exceptions, and DeleteExtraDelimiters normalises separators. Prn and PLn
 * write to the shared runTextOut box, so runTextOut must be assigned before either is called.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace MyNamespace
{
	//Global class.  
	public class Global:System.Object 
	{
		public static string 
			system,title, description, configuration, company, product, 
			copyright, trademark, name1, name2, version, author, address, command;

		public static int helpUp;

		public static
			string myURL,
			programURL;

		// added declarations follow

		public static RunForm objRunForm;
		public static string pName;
		public static bool parmsDone;
		public static bool runFormUp;
		public static RichTextBox runTextIn;
		public static RichTextBox runTextOut;

		/// <summary>
		/// Every field set here is static, so constructing any Global resets these values for the
		/// whole program.
		/// </summary>
		public Global()
		{
			command = "";
			helpUp = 0;
			myURL = "calc.author@mail.example  http://www.calcpages.example/calc/";
			programURL = "http://www.calcpages.example/calc/download.html";
			runFormUp = false;
			GetAssemblyAttributes();
		}

		public static bool IsInt32(string sInt32)
		{
			// Parsing uses the current culture, and any exception, including one from null, bad
			// format or overflow, gives false.
			try
			{
				int tInt32 = int.Parse(sInt32);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static bool IsDouble(string sDouble)
		{
			try
			{
				double tDouble = double.Parse(sDouble);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static string DeleteExtraDelimiters(string st)
		{
			String s;
			int i;
			string result;
			try
			{
				s = st;
				s = s.Replace(',', ' ');
				s = s.Replace('"', ' ');
				s = s.Trim(' ');
				// Commas and quotes are already spaces and the ends are trimmed; i-- rechecks the
				// same position after a removal, so a run of spaces shrinks to one, e.g. "a,, b"
				// becomes "a b".
				for (i = 1; i < s.Length-2; i++) 
				{
					if (s[i] == ' ' && s[i+1] == ' ') 
					{
						s = s.Substring(0, i) + s.Substring(i+1);
						i--;
					}

				}
				result = s;
			}
			catch
			{
				result = "";
			}
			return result;
		}

		public static void GetAssemblyAttributes()
		{
			system = Environment.GetEnvironmentVariable("SYSTEM");
			// When SYSTEM is set, it sits on its own line above the "COMPUTERNAME by USERNAME"
			// text.
			if (system == null)
			{
				system = "";
			}
			else 
			{
				system += System.Environment.NewLine;
			}
			system += Environment.GetEnvironmentVariable("COMPUTERNAME");
			system += " by ";
			system += Environment.GetEnvironmentVariable("USERNAME");
			if (system == null || system == "")
			{
				system = "<Computer system name not set>";
			}
			// Gets all assembly level attributes. 
			object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(false);

			// Loops through all attributes. 
			foreach(object a in attributes)
			{ 
				AssemblyTitleAttribute t = a as AssemblyTitleAttribute;
				AssemblyDescriptionAttribute d = a as AssemblyDescriptionAttribute;
				AssemblyConfigurationAttribute c = a as AssemblyConfigurationAttribute;
				AssemblyCompanyAttribute i = a as AssemblyCompanyAttribute;
				AssemblyProductAttribute p = a as AssemblyProductAttribute;
				AssemblyCopyrightAttribute o = a as AssemblyCopyrightAttribute;
				AssemblyTrademarkAttribute m = a as AssemblyTrademarkAttribute;

				if(t != null)
					title = t.Title;

				if(d != null)
					description = d.Description;

				if(c != null)
					configuration = c.Configuration;

				if(i != null)
					company = i.Company;
					
				if(p != null)
					product = p.Product;

				if(o != null)
					copyright = o.Copyright;

				if(m != null)
					trademark = m.Trademark;
			}
			Version version_ = Assembly.GetExecutingAssembly().GetName().Version;
			int major = version_.Major;
			int minor = version_.Minor;
			int build = version_.Build;
			int revision = version_.Revision;
			version = "C# Version " + version_.ToString();
			// Fields whose attribute is absent keep their previous value.
			name1 = product;
			name2 = description;
			author = copyright;
			address= trademark;
			char[] delims = new char[] {' '};
			// pName is the first space-separated word of the title, e.g. "Calc Tool" gives "Calc".
			string[] words = title.Split(delims);
			pName = words[0].ToString();
		}

		public static void Prn(string st)
		{
			runTextOut.AppendText(st);
		}

		public static void PLn(string st)
		{
			// The line ends with '\n' rather than Environment.NewLine.
			Prn(st + '\n');
		}

	}
}
