using System;
using DrataRo.Repository.Data.Factory.Interfaces;

namespace DrataRo.Revit.SmartBrowserDock.Common.Construction
{
    /// <summary>
    /// A factory made from a function: Construct passes its argument to the function and returns
    /// what the function returns.
    /// </summary>
    public class QuickFactory<TResult, TArg> : IFactory<TResult, TArg>
    {
        private readonly Func<TArg, TResult> _func;

        /// <summary>
        /// Keeps the function that builds each result.
        /// </summary>
        public QuickFactory(Func<TArg, TResult> func)
        {
            _func = func;
        }

        /// <summary>
        /// Builds one result from the argument.
        /// </summary>
        public TResult Construct(TArg arg)
        {
            return _func(arg);
        }
    }
}
