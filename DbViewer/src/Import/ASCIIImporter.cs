/*
 * Imports a delimited ASCII text file into a new DBF table. Create reads the source into lines cut
 * at LineDelimiter, splits each line on the comma or tab delimiter, builds one parameterized
 * INSERT per line while tracking column widths, then runs a CREATE TABLE with char columns F0, F1,
 * … followed by the inserts on one OleDb connection. Delimiter, LineDelimiter and ColumnSize must
 * be set before Create.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using DbViewer;
using DbViewer.DAL;
namespace DbViewer.Import
{
	public class ASCIIImporter : Importer
	{
		public string createTableSql="0";

		protected string lineDelimiter="\r\n";
		protected string columnSize="255";
		protected bool columnSizeFixed = false;
		protected ASCIIDelimiterTypes delimiter=ASCIIDelimiterTypes.COMMA;
		public ASCIIImporter(string filename)
		{
			srcFileName=filename;
		}
		public string ColumnSize
		{ 
			get { return columnSize; }
			// A non-empty value gives every column that width and must parse as an int when used;
			// an empty string makes each column as wide as its longest value.
			set { columnSize = value; columnSizeFixed = value != string.Empty; }
		}

		public string LineDelimiter
		{
			get {return lineDelimiter;}
			set{lineDelimiter=value;}
		}
		public ASCIIDelimiterTypes Delimiter
		{
			get { return delimiter;}
			set {delimiter=value; }
		}
		/// <summary>
		/// Any delimiter other than COMMA or TAB falls back to a comma.
		/// </summary>
		protected string getDelimiterASCIICode()
		{
			switch (delimiter)
			{
				case ASCIIDelimiterTypes.COMMA:return ",";
				case ASCIIDelimiterTypes.TAB: return "\t";
				default: return ",";
			}
		}
		
		/// <summary>
		/// For DBF, writes the table and returns it opened as a DBFTable.
		/// </summary>
		public object Create(DbTypes dbtype, string filename)
		{
			dstFileName=filename;
			switch (dbtype)
			{
				case DbTypes.DBF : 
					saveArrayListToDstFileDBF(fileToArrayList());
					return new DBFTable(dstFileName);
				case DbTypes.Access:break;
				case DbTypes.MSSQL:break;
				case DbTypes.MySQL:break;
			} return null;
		}
		private void saveArrayListToDstFileDBF(ArrayList arr)
		{
			// For C:\data\Out.DBF the table name is "out" and the connection path is "C:\data\".
			string tablename=Path.GetFileName(dstFileName).ToLower().Replace(".dbf","");
			string path=Path.GetDirectoryName(dstFileName)+@"\";
			string fieldName="F";
			string str="CREATE TABLE "+tablename+" (";
			ArrayList fieldSize =new ArrayList();
			ArrayList inserts=new ArrayList();
			ArrayList insertValues=new ArrayList();
			Database db=new Database();
			db.DbType=DbTypes.DBF;
			db.DbFile="{0}";
			// Removing an existing file first lets the CREATE TABLE below start from a new table.
			if (File.Exists(dstFileName))
			{
				File.Delete(dstFileName);
			}
			using OleDbConnection conn=new OleDbConnection(String.Format(db.ConnectionString,path));
			conn.Open();
			string del=getDelimiterASCIICode();
			for (int i=0;i<arr.Count;i++)
			{
				string line=(string)arr[i];
				string[] vals=splitValues(line,del);
				string fieldsstr="";
				string fieldsnames="";
				ArrayList rowValues=new ArrayList();
				for(int j=0;j<vals.Length;j++)
				{
					int curfldsize=1;
					string tval=vals[j];

					string cleanVal=tval;
					// A value of two or more characters that starts with a double or single quote
					// loses its first and last character, so "ab" in quotes becomes ab.
					if (tval.Length>=2 && (tval[0]==char.Parse("\"") || tval[0]==char.Parse("'")))
					{
						cleanVal= tval.Substring(1,tval.Length-2);
					}
					fieldsstr+="?";
					rowValues.Add(cleanVal);
					fieldsnames+=fieldName+j.ToString();
					if (j+1!=vals.Length){fieldsstr+=", ";   fieldsnames+=", ";}
					// Without a column size, each column's width grows to the longest value seen
					// in any row, with a minimum of 1.
					if(!columnSizeFixed)
					{
						if ( curfldsize<cleanVal.Length) curfldsize=cleanVal.Length;
						if (fieldSize.Count<=j) fieldSize.Add(curfldsize);
						else {int p=(int)fieldSize[j];if (p<curfldsize) fieldSize[j]=curfldsize;}
					}
					else 
					{
						if (fieldSize.Count<=j) fieldSize.Add(int.Parse(columnSize));
					}
				}
				// A three-value line yields INSERT INTO t (F0, F1, F2) VALUES (?, ?, ?); a line
				// with fewer values inserts only its own columns.
				string insert="INSERT INTO "+tablename+" ("+fieldsnames+") VALUES ("+fieldsstr+")";
				inserts.Add(insert);
				insertValues.Add(rowValues);
			}
			// Rows are gathered before the table is created because widths are final only after
			// every line, and the table gets as many columns as the longest row. For rows
			// ("ab","c") and ("xyz","") the columns are F0 char(3) and F1 char(1).
			for (int i=0;i<fieldSize.Count;i++)
			{
				int size=(int)fieldSize[i];
				str+=fieldName+i.ToString()+" char("+size.ToString()+")";
				if (fieldSize.Count!=i+1)      str+=", ";
			}
			str+=") ";
			OleDbCommand cmdFldsCreate=new OleDbCommand(str, conn);
			cmdFldsCreate.ExecuteNonQuery();
			for (int i=0;i<inserts.Count;i++)
			{
				OleDbCommand cmdInsert=new OleDbCommand((string)inserts[i],conn);
				foreach (string v in (ArrayList)insertValues[i])
				{
					// OleDb binds ? placeholders by position, so values are added in column order.
					cmdInsert.Parameters.AddWithValue("?",v);
				}
				cmdInsert.ExecuteNonQuery();
			}
			createTableSql=str;
			conn.Close();
		}		

		private string[] splitValues(string str, string sp)
		{
			// Quoted values are split like any other; the caller strips their quotes.
			return str.Split(sp.ToCharArray()); 
		}


		/// <summary>
		/// Reads the whole file, then cuts it at each full match of LineDelimiter: "a,b\r\nc\r\n"
		/// gives "a,b" and "c", a trailing delimiter adds no empty line, and two delimiters in a
		/// row give an empty line.
		/// </summary>
		private ArrayList fileToArrayList()
		{
			using FileStream fs=new FileStream(srcFileName,FileMode.Open,FileAccess.Read);
			byte[] bts=new byte[fs.Length];
			fs.Read(bts,0,(int)fs.Length);
			ArrayList arr=new ArrayList();
			int lastind=0;
			// Text after the last line delimiter, when there is any, is the last line.
			for (int i=0;i<fs.Length;i++)
			{
				byte curbt=bts[i];
				byte[] ldelim=Encoding.ASCII.GetBytes(lineDelimiter);
				bool flagLineDEL=false;
				if (curbt== ldelim[0])
				{
					flagLineDEL=true;
					for (int j=0;j<ldelim.Length;j++)
					{
						// A partial delimiter at the very end of the buffer is no delimiter.
						if (i+j>=bts.Length || bts[i+j]!=ldelim[j]) flagLineDEL=false;
					}
				}
				if (flagLineDEL)
				{
					int len=i-lastind;
					
					byte[] line=new byte[len];
					Buffer.BlockCopy(bts,lastind,line,0,len);
					arr.Add(Encoding.ASCII.GetString(line));
					lastind=i+ldelim.Length;
				}
			}
			if (lastind<bts.Length) arr.Add(Encoding.ASCII.GetString(bts,lastind,bts.Length-lastind));
			fs.Close();
			return arr;
		}

		#region Import Members

		public bool Add(Table table)
		{
			return false;
		}

		#endregion
	}
}
