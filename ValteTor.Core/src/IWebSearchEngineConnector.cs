/*
 * Declares a contract for running a paged web search.
 */
namespace ValteTor.Core
{
    public interface IWebSearchEngineConnector
    {
        /// <summary>
        /// The query and paging values go in, and results come back as one string.
        /// </summary>
        string Search(string query, int count, int offset);
    }
}
