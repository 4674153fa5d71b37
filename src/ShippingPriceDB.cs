/*
 * Links a shipping area and a shipping method (ShippingID) to a fee expression in the
 * ShippingPrice table, and evaluates such expressions. An expression may use only c (ceiling), w
 * (weight), p (price) and q (quantity) plus numbers and operators. IsFormula checks this before
 * Calc or CountExpression substitute the actual values. Calc compiles the result as C# in memory
 * and runs it, while CountExpression has the database evaluate it in a SELECT.
 * GetShippingPriceExpression picks the area-specific expression, falling back to Shipping.Price.
 * The data methods follow the same open-per-call, -1-on-failure pattern as the other tables.
 */
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Text;

namespace quatetra 
{
	/// <summary>
	/// One ShippingPrice row: the expression for a given area and shipping method.
	/// </summary>
	public class ShippingPriceDetails
	{
		public int ShippingPriceID;

		public int ShippingAreaID;

		public int ShippingID;
		
		public string ShippingExpression;
	}

	//物流计价
	public class ShippingPriceDB
	{
		public object Calc(decimal weight,decimal price,int quantity,string expression)
		{
			string className = "Calc";
			string funcName ="Run";
			if(!IsFormula(expression))
				throw new ArgumentException("Invalid shipping expression.","expression");
			// Worked example with weight 2.5: "C(W/2)*3" becomes "c(w/2)*3", then "ceil(w/2)*3",
			// then "ceil(2.5/2)*3". The c is replaced first, and "ceil" holds no w, p or q, so
			// later replacements cannot alter it. Braces and brackets all become parentheses.
			expression = expression.ToLower().Replace("c","ceil").Replace("w",weight.ToString()).Replace("p",price.ToString()).Replace("q",quantity.ToString()).Replace("{","(").Replace("}",")").Replace("[","(").Replace("]",")");
			// Turns "ceil(2.5/2)*3" into "ceil(2.5*1.0/2)*3". This makes every division floating
			// point, so "5/2" gives 2.5 rather than integer 2.
			expression = expression.Replace("/","*1.0/");
			System.CodeDom.Compiler.ICodeCompiler compiler =    
				(new Microsoft.CSharp.CSharpCodeProvider()).CreateCompiler();     

			System.CodeDom.Compiler.CompilerParameters  cmpParams   =    
				new System.CodeDom.Compiler.CompilerParameters();   

			cmpParams.GenerateExecutable = false;     

			cmpParams.GenerateInMemory = true;     

			StringBuilder codes = new StringBuilder();     

			codes.Append("public  class  "  +  className  +  "\n");     

			codes.Append("{\n");     

			// Subtracting 1e-6 keeps tiny float error from rounding up: ceil(2.0000001) gives 2,
			// while ceil(1.25) gives 2.
			codes.Append("        private  static  double  ceil(double  v)  {  return  System.Math.Ceiling(v  -  0.000001);  }\n");     

			codes.Append("        public  object  "  +  funcName  +  "()\n");     

			codes.Append("        {\n");     

			// The expression becomes the whole return statement, so ternaries and comparisons
			// allowed by IsFormula compile as C#. The value is boxed, for example an int for "3+2"
			// and a double once ceil or division appears.
			codes.Append("                return  "  +  expression +  ";\n");     

			codes.Append("        }\n");     

			codes.Append("}");

			System.CodeDom.Compiler.CompilerResults  result  =    
				compiler.CompileAssemblyFromSource(cmpParams,  codes.ToString());     

			System.Reflection.Assembly  asb  =   result.CompiledAssembly;     

			// The generated class has no namespace, so it is found by the bare name "Calc".
			object  instansetance  =  asb.CreateInstance(className);     

			System.Reflection.MethodInfo  method  =    
				instansetance.GetType().GetMethod(funcName);     

			object  returnvalue  =  method.Invoke(instansetance,  null); 

			System.GC.Collect();
			
			return returnvalue;
		}

		public string CountExpression(decimal weight,decimal price,int quantity,string expression)
		{
			if(!IsFormula(expression))
				throw new ArgumentException("Invalid shipping expression.","expression");
			// Uses "ceiling" instead of "ceil" for the database's function and does no "/"
			// rewrite, so division follows the database's rules.
			expression = expression.ToLower().Replace("c","ceiling").Replace("w",weight.ToString()).Replace("p",price.ToString()).Replace("q",quantity.ToString()).Replace("{","(").Replace("}",")").Replace("[","(").Replace("]",")");
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());
			// The substituted expression is the SELECT itself; the returned scalar is turned into
			// text.
			OleDbCommand myCommand = new OleDbCommand("SELECT " + expression + " AS Exp",myConnection);
			OleDbParameter myParam = new OleDbParameter("@Expression",OleDbType.VarChar,50);
			myParam.Value = expression;
			myCommand.Parameters.Add(myParam);	
			myConnection.Open();
			object result = myCommand.ExecuteScalar();
			myConnection.Close();			
			return result.ToString();
		}

		//运费公式只能包含变量 c w p q、数字、运算符和括号
		private static bool IsFormula(string expression)
		{
			// Digits, whitespace and these symbols are the only characters accepted. "w*2+5"
			// passes, "abs(w)" fails, and an empty string passes because the loop never runs.
			const string allowed = "cwpq+-*/%.,(){}[]<>=?:!&|";
			foreach(char ch in expression.ToLower())
			{
				if((ch >= '0' && ch <= '9') || char.IsWhiteSpace(ch) || allowed.IndexOf(ch) >= 0)
					continue;
				return false;
			}
			return true;
		}

		private double GetCeil(double expval)
		{
			// Same tolerance as the generated ceil: 3.0000001 gives 3, and 2.5 gives 3.
			return Math.Ceiling(expval-0.000001);
		}


		private double GetVal(double expval)
		{
			// Maps a value to 1 if positive, 0.5 if within 1e-6 of zero, and 0 if negative. For
			// example, 3 gives 1, 0.0000005 gives 0.5, and -2 gives 0.
			if (expval > 0.000001) //大于0 浮点数运算 可能出现数值的变化 是不能直接进行比较的
				return 1;
			else if (expval > -0.000001 && expval < 0.000001 )//等于0
				return 0.5;
			else //小于0 
				return 0;
		}

		//取得运费表达式
		public string GetShippingPriceExpression(int areaID,int shippingID)
		{
			string retExp = "";
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT ShippingExpression FROM ShippingPrice WHERE ShippingAreaID = " + areaID 
				+ " AND ShippingID = " + shippingID ,myConnection);
			OleDbCommand myCommand1 
				= new OleDbCommand("SELECT Price FROM Shipping WHERE ShippingID = " + shippingID,myConnection);
			myConnection.Open();
			// Null means the area has no specific row, so the method's Price from Shipping is
			// used. An unknown shippingID makes that ToString throw, and the catch returns "".
			object ret = myCommand.ExecuteScalar();
			if(ret == null)//未设置单独地区的运费
			{
				try{
					retExp = myCommand1.ExecuteScalar().ToString();
				}catch{
					retExp = "";
				}
			}else{
				retExp = ret.ToString();
			}
			myConnection.Close();			
			return retExp;
		}

		//取得物流计价表
		public OleDbDataReader GetShippingPrices()
		{	
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT * FROM ShippingPrice ORDER BY ShippingPriceID",myConnection);			
			myConnection.Open();
			// The caller must close the reader to release the connection.
			return myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		}

		//取得物流计价的详细情况
		public ShippingPriceDetails GetShippingPriceDetials(int shippingPriceID)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT ShippingPriceID,ShippingAreaID,ShippingID,ShippingExpression FROM ShippingPrice WHERE" 
				+ "	ShippingPriceID = " + shippingPriceID,myConnection);
			myConnection.Open() ;
			OleDbDataReader dr = myCommand.ExecuteReader();
			ShippingPriceDetails shippingPriceDetails = new ShippingPriceDetails();
			if(dr.HasRows)
			{
				dr.Read();
				shippingPriceDetails.ShippingPriceID = shippingPriceID;
				shippingPriceDetails.ShippingAreaID = dr.GetInt32(1);
				shippingPriceDetails.ShippingID = dr.GetInt32(2);
				// No DBNull guard; a NULL expression makes GetString throw.
				shippingPriceDetails.ShippingExpression = dr.GetString(3);
			}
			myConnection.Close();			
			return shippingPriceDetails;
		}

		//添加物流计价
		public int AddShippingPrice(int shippingAreaID,int shippingID,string shippingExpression)
		{
			OleDbConnection myConnection = new OleDbConnection(ConnectionString.GetConnectionString());
			myConnection.Open();
			OleDbCommand myCommand = new OleDbCommand("SELECT Max(ShippingPriceID) + 1 FROM ShippingPrice",myConnection);			
			string resultString = myCommand.ExecuteScalar().ToString();
			// On an empty table "" becomes id 1; otherwise the result is the largest id plus one.
			int id = int.Parse(resultString == "" ? "1": resultString.ToString());
			myCommand = new OleDbCommand("INSERT INTO ShippingPrice (ShippingPriceID,ShippingAreaID,ShippingID,ShippingExpression) VALUES ("
				+ id + "," + shippingAreaID + "," + shippingID + ",?)",myConnection);
			myCommand.Parameters.AddWithValue("@ShippingExpression",shippingExpression);

			try{
				myCommand.ExecuteNonQuery();
			}catch{
				id = -1;
			}finally{
				myConnection.Close();			
			}
			return id;
		}

		//更新物流计价
		public int UpdateShippingPrice(int shippingAreaID,int shippingID,string shippingExpression)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());	
			OleDbCommand myCommand 
				= new OleDbCommand("SELECT COUNT(ShippingPriceID) FROM ShippingPrice WHERE ShippingAreaID = " 
				+ shippingAreaID + " AND ShippingID = " + shippingID,myConnection);	
			OleDbCommand myCommand1
				= new OleDbCommand("UPDATE ShippingPrice SET\tShippingExpression = ?" 
				+ " WHERE ShippingAreaID = " + shippingAreaID + " AND ShippingID = " + shippingID,myConnection);	
			myCommand1.Parameters.AddWithValue("@ShippingExpression",shippingExpression);
			myConnection.Open();
			// Acts as an upsert keyed on area plus shipping. With no match it inserts and returns
			// the new id or -1. Otherwise it updates every matching row and returns their count or
			// -1.
			int n = int.Parse(myCommand.ExecuteScalar().ToString());
			if(n == 0)
			{
				// AddShippingPrice opens a second connection of its own while this one stays open,
				// and this one is closed afterwards.
				int retInt = this.AddShippingPrice(shippingAreaID ,shippingID ,shippingExpression);
				myConnection.Close();
				return retInt;
			}
			else
			{
				int ret = 0;
				try{
					ret = myCommand1.ExecuteNonQuery();
				}catch{
					ret = -1;
				}finally{
					myConnection.Close();			
				}					
				return ret;
			}
		}

		//删除物流计价
		public int DeleteShippingPrice(int shippingPriceID)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("DELETE FROM ShippingPrice WHERE ShippingPriceID = " + shippingPriceID,myConnection);	
			int ret = 0;
			try{
				myConnection.Open();
				// Returns the number of rows removed, or -1 on error.
				ret = myCommand.ExecuteNonQuery();
			}catch{
				ret = -1;
			}finally{
				myConnection.Close();			
			}			
			return ret;
		}

		//删除地区物流计价
		public int DeleteShippingAreaPrice(int shippingAreaID)
		{
			OleDbConnection myConnection 
				= new OleDbConnection(ConnectionString.GetConnectionString());			
			OleDbCommand myCommand 
				= new OleDbCommand("DELETE FROM ShippingPrice WHERE ShippingAreaID = " + shippingAreaID,myConnection);	
			int ret = 0;
			try{
				myConnection.Open();
				// Removes all price rows for the area and returns how many, or -1.
				ret = myCommand.ExecuteNonQuery();
			}catch{
				ret = -1;
			}finally{
				myConnection.Close();			
			}			
			return ret;
		}
	}
}
