/*
 * Subclasses keep their query or document path in SqlAction and an optional type in _ClassName,
 * and return their data from Selectabstract.
 */
using System;
using System.Data;
namespace Britevex.DataBaseConfig
{
    public abstract class SelectConfig
    {
        protected string SqlAction;
        protected Type _ClassName;
        protected SelectConfig()
        {
        }
        /// <summary>
        /// 抽象的返回数据方法
        /// </summary>
        public abstract DataSet Selectabstract
        {
            get;
        }
    }
}
