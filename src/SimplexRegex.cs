/*
 * Tests whether a regular expression finds a match anywhere in a string, building a new Regex on
 * each call.
 */
using System.Text.RegularExpressions;
using System.Web;
 
namespace quatetra
{		
	//正则表达式类
	public class SimplexRegex
	{
		//判断一个字符串是否为符号规则的表达式，输入参数，字符串，规则表达式;
        public static bool IsMatch(string strIn,string reg)
	    {
			Regex ssrg=new Regex(reg);
			Match mc=ssrg.Match(strIn);
			return mc.Success;
	    }

	}

}
