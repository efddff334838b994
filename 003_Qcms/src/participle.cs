using System;
using System.Collections;

namespace Qcms
{
	/// <summary>
	/// 中文分词
	/// </summary>
	public class participle
	{
		private Hashtable ht;
		private string rest,result="";

		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="Content"></param>
		public participle(string Content)
		{
			string[] lines=null;
			string[] fields=null;
			string findtxt=null;
			try  
			{
				// Each dictionary line contributes its first tab-separated field as a key. A
				// repeated key makes Add throw, and the error is written to the response instead
				// of segmenting.
				findtxt=(new delhtml()).checkStr(Resource1.CD);
				ht=new Hashtable();
        
				lines=findtxt.Split('\n');
				foreach (string phrase in lines)
				{
					fields=phrase.Split('\t');
					ht.Add(fields[0],fields[0]);
				}
				rest=Content.ToString();
				Go();
			}
			catch (Exception e)
			{
				System.Web.HttpContext.Current.Response.Write(e);
			}
		}
		private participle()
		{	

		}
		/// <summary>
		/// 是不是字典里有的
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		private int Findit(string t) //是不是字典里有的
		{
			if (ht[t]!=null)
				return 1;//是字典里有的
			else
				return 0;//不是字典里有的
		}

		/// <summary>
		/// 长度不够了
		/// </summary>
		/// <param name="w"></param>
		/// <returns></returns>
		private int CheckLong(string w) //长度不够了
		{
			int i=w.Length;
			int minlong=5;
			if (i<minlong)
				return 1;//长度不够 返回1表示是最末的字
			else
				return 0;//长度够多的
		}
		/// <summary>
		/// 是不是单字
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		private int IsSingle(string t) //是不是单字
		{
			if (t.Length==1)
				return 1;//是单字
			else
				return 0;
		}
		/// <summary>
		/// 判断是不是为空的字符串
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		private int IsEmpty(string t) //判断是不是为空的字符串
		{
			if (t.Length==0)
				return 1;//为空
			else
				return 0;
		}
		/// <summary>
		/// 开始切词
		/// </summary>
		private void Go()
		{
			string w=null;
			while(true)
			{
				if (IsEmpty(rest)==1)//过滤掉为空的
					return;
				if (IsSingle(rest)==1)//过滤掉单个字
					break;
                
				// Input of five or more characters is tried in four-character chunks, and shorter
				// input is tried whole.
				if (CheckLong(rest)==0) //0 表示长度够多,取前4个字
					w=rest.Substring(0,4);
				else
				{
					w=rest.Substring(0,rest.Length);
				}
				if (Findit(w)==1)//是字典中的 直接加入切词结果
				{
					result=result+w+ "/";
					rest=rest.Substring(w.Length);
					if (IsEmpty(rest)==1)
					{
						PrintR();
						return;
					}
					// Each dictionary hit recurses on the remainder, so call depth grows with the
					// number of hits.
					Go();//再对后面的进行切
					return;
				}
				else
				{
					Nofind(w);
				}
			}//while的左大括号
			PrintR();
		}//Go() function完毕

		private void Nofind(string w)
		{
			// Trim from the right until the dictionary matches or one character is left, so the
			// longest known prefix wins.
			while (Findit(w)==0 && IsSingle(w)==0) //w开始减去字比对
			{
				w=w.Substring(0,w.Length-1);//w减去一个字
			}

			result=result+w+ "/";
			rest=rest.Substring(w.Length);
		} 
		private string PrintR()
		{
			result = result+rest+"/";
			return result;
		}
		/// <summary>
		/// 返回字符串结果或 返回数组
		/// </summary>
		/// <param name="arr"></param>
		/// <returns></returns>
		public  string[] Show(bool arr)
		{
			string s3=Show();
			//制表符分割
			return s3.Split('\t');
		}
		public  string Show()//返回分词结果
		{
			string tmp=null;
			tmp=result;
			// Results are reset to "0", so a second call returns an empty string.
			result="0";
			rest="0";
			string[] ss=tmp.Split('/');
			string sss= "";

			for(int i=0;i<ss.Length;i++)
			{
				// Pieces of one character are dropped, so single-character words never reach the
				// output.
				if(ss[i].Length>1)
					sss=sss+ss[i]+"\t";
			}
			return sss;
		}
	}
}
