using System.Collections.Generic;

namespace DrataRo.Repository.Data.Factory.Interfaces
{
    /// <summary>
    /// Builds any number of values from an argument, e.g. the values of a family a search looks at.
    /// </summary>
    public interface IManyFactory<TResult, TArg>
    {
        /// <summary>
        /// The values for the argument; none is an empty sequence.
        /// </summary>
        IEnumerable<TResult> Construct(TArg argument);
    }
}
