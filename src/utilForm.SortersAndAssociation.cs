/*
 * Sorting helpers and Windows file-type registration for the forms. IndexSorter gathers
 * index/value pairs, orders them by index and returns the values as an int or string array;
 * StringSorter orders strings character by character under a custom ranking. The association
 * methods write or remove an extension's entries under HKEY_CLASSES_ROOT and leave an extension
 * whose App value names another product untouched.
 */
namespace mpoView
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Security.AccessControl;
	using Microsoft.Win32;

	/// <summary>
	/// フォーム作成に補助的に使う static 関数があるよ
	/// </summary>
	partial class utilForm
	{
		// 重複削除用のためのソート補助
		public class IndexSorterElement : IComparable
		{
			public int index;
			public int paramInt;
			public string paramString;
			public IndexSorterElement(int index, int param)
			{
				this.index = index;
				this.paramInt = param;
			}
			public IndexSorterElement(int index, string param)
			{
				this.index = index;
				this.paramString = param;
			}

			public int CompareTo(object obj)
			{
				// Orders by index alone, and the parameter travels with it; the subtraction's sign
				// is the result.
				return index - ((IndexSorterElement)obj).index;
			}
		}
		public class IndexSorter
		{
			private List<IndexSorterElement> lst = new List<IndexSorterElement>();
			/// <summary>
			/// Only int and string values are accepted; anything else throws ArgumentException.
			/// </summary>
			public void Add(int index, object param)
			{
				if (param is int)
					lst.Add(new IndexSorterElement(index, (int)param));
				else if (param is string)
					lst.Add(new IndexSorterElement(index, (string)param));
				else
					throw new ArgumentException();
			}
			public void Sort()
			{
				lst.Sort();
			}
			public List<IndexSorterElement> getList() { return lst; }
			public int Count { get { return lst.Count; } }
			/// <summary>
			/// Values come in the list's current order, so Sort must run first for index order; an
			/// element made with the other type contributes 0 or null.
			/// </summary>
			public object ParamToArray(Type type)
			{
				if (type.Equals(typeof(int)))
				{
					int[] r = new int[lst.Count];
					int i = 0;
					foreach (IndexSorterElement item in lst)
						r[i++] = item.paramInt;
					return r;
				}
				else if (type.Equals(typeof(String)))
				{
					string[] r = new string[lst.Count];
					int i = 0;
					foreach (IndexSorterElement item in lst)
						r[i++] = item.paramString;
					return r;
				}
				else
					throw new ArgumentException();
			}
		}

		// 文字列のソート補助
		public class StringSorter : IComparable
		{
			public string index;
			public StringSorter(string index)
			{
				this.index = index;
			}

			public int CompareTo(object obj)
			{
				string other = ((StringSorter)obj).index;
				// Compares position by position; when one string is a prefix of the other, the
				// shorter sorts first, e.g. "a" before "ab".
				for (int posSelf = 0, posOther = 0; posSelf < index.Length && posOther < other.Length; posSelf++, posOther++)
				{
					int i = compareChar(index[posSelf], other[posOther]);
					if (i != 0)
						return i;
				}
				return index.Length - other.Length;
			}
			static bool IsZenkaku(char c)
			{
				// Wide means above 0x80 and outside the two half-width ranges in IsHankakuKana.
				return c > '\x80' && !IsHankakuKana(c);
			}

			private static bool IsHankakuKana(char c)
			{
				return (c >= '\uff61' && c <= '\uff9f') || (c >= '\uffe8' && c <= '\uffee');
			}
			
			static bool IsNumber(char c)
			{
				return (c >= '0' && c <= '9') || (c >= '\uff10' && c <= '\uff19');
			}
			
			static bool IsAlphabet(char c)
			{
				return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '\uff41' && c <= '\uff5a') || (c >= '\uff21' && c <= '\uff3A');
			}
			
			static bool IsUpper(char c)
			{
				return (c >= 'A' && c <= 'Z') || (c >= '\uff21' && c <= '\uff3A');
			}
			
			static int compareChar(char c1, char c2)
			{
				//全角＜半角
				if (IsZenkaku(c1))
				{
					if (!IsZenkaku(c2))
						return 1;
				}
				else if (IsZenkaku(c2))
					return -1;
				
				//数字＜アルファベット
				if (IsNumber(c1))
				{
					if (!IsNumber(c2))
						return -1;
				}
				else if (IsNumber(c2))
					return 1;
				
				if (IsAlphabet(c1))
				{
					if (!IsAlphabet(c2))
						return -1;
					
					char lc1 = c1, lc2 = c2;
					
					// Adding 32 lowercases both ASCII and full-width letters, e.g. 'B' to 'b' and
					// U+FF21 to U+FF41.
					if (IsUpper(c1))
						lc1 += (char)32;
					if (IsUpper(c2))
						lc2 += (char)32;
					
					//小文字＜大文字
					if (lc1 == lc2)
					{
						// 'A' against 'a' gives 1, so lowercase comes first; 'a' against 'B'
						// compares 'a' with 'b' and gives -1.
						if (IsUpper(c1))
						{
							if (!IsUpper(c2))
								return 1;
						}
						else
						{
							if (IsUpper(c2))
								return -1;
						}
					}
					
					c1 = lc1;
					c2 = lc2;
				}
				else if (IsAlphabet(c2))
					return 1;
				
				return c1 - c2;
			}
		}

		public static Size getWindowOuterSize(Form frame, Control ctrl)
		{
			Size fsz = frame.Size;
			Size csz = ctrl.Size;
			// E.g. an 816x639 frame around an 800x600 control gives 16x39.
			return new Size(fsz.Width - csz.Width, fsz.Height - csz.Height);
		}

		public static Rectangle centerRect(Size inner, Rectangle outer)
		{
			// Offsets are halved with >> 1 and turn negative when inner is larger than outer.
			return new Rectangle()
			{
				X = outer.X + ((outer.Width - inner.Width) >> 1),
				Y = outer.Y + ((outer.Height - inner.Height) >> 1),
				Width = inner.Width,
				Height = inner.Height,
			};
		}
		
		public static void associateFileExtension(string extension, string productName, string version, string description, string path)
		{
			extension = extension.ToLower();
			if (extension.StartsWith(".") == false)
				extension = "." + extension;
			// The open command quotes both the executable path and the opened file (%1).
			string appPath = "\"" + path + "\" \"%1\"";
			string appName = productName + "." + version;
			string defIconPath = path;
			
			// 既に登録済みか調査
			RegistryKey classesKey = Registry.ClassesRoot;
			RegistryKey extKey = classesKey.OpenSubKey(extension);
			// An existing extension key whose App value names another product is left as it is.
			if (extKey != null)
			{
				bool isCorrectKey = productName.Equals((string)extKey.GetValue("App", ""));
				extKey.Close();
				if (isCorrectKey == false)
					return;
			}

			// 拡張子のキーとプログラムを紐づけるデータを作成
			RegistryKey extOpenKey = classesKey.CreateSubKey(extension);
			// The default value names the program key created below; App records the owner for the
			// checks in both methods.
			extOpenKey.SetValue("", appName);
			extOpenKey.SetValue("App", productName);
			extOpenKey.Close();

			// プログラムに対して説明文を割り当てる
			RegistryKey progKeyDesc = classesKey.CreateSubKey(appName);
			progKeyDesc.SetValue("", description);
			progKeyDesc.Close();

			// プログラムへのパスを割り当てる
			RegistryKey progKeyOpen = classesKey.CreateSubKey(appName + @"\shell\open\command");
			progKeyOpen.SetValue("", appPath);
			progKeyOpen.Close();

			// アイコンを割り当てる
			RegistryKey progKeyIcon = classesKey.CreateSubKey(appName + @"\DefaultIcon");
			// ",0" selects the first icon in the executable.
			progKeyIcon.SetValue("", defIconPath + "," + 0);
			progKeyIcon.Close();
		}

		public static void unassociateFileExtension(string extension, string productName, string version)
		{
			extension = extension.ToLower();
			if (extension.StartsWith(".") == false)
				extension = "." + extension;
			string appName = productName + "." + version;

			// 登録済みか調査
			RegistryKey classesKey = Registry.ClassesRoot;
			RegistryKey extKey = classesKey.OpenSubKey(extension);
			bool isCorrectKey = false;
			if (extKey != null)
			{
				isCorrectKey = productName.Equals((string)extKey.GetValue("App", ""));
				// Deletes the program key the extension actually points to, falling back to
				// productName.version when it has no default value.
				appName = (string)extKey.GetValue("", appName);
				extKey.Close();
			}
			if (isCorrectKey == false)
				return;
			
			// 関連付けを削除
			classesKey.DeleteSubKeyTree(extension);
			classesKey.DeleteSubKeyTree(appName);
		}
		
		public static void associateMPO()
		{
			// The version is the ProductVersion text before its first comma, or all of it.
			associateFileExtension(".mpo", System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.ProductVersion.Split(',')[0], "3D Photo File", System.Windows.Forms.Application.ExecutablePath);
		}

		public static void unassociateMPO()
		{
			unassociateFileExtension(".mpo", System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.ProductVersion.Split(',')[0]);
		}
	}
}
