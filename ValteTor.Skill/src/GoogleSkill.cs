/*
 * Sets the inherited search-engine skill's connector from the configured API key, using an empty
 * key when none is set.
 */
using ValteTor.Core;

using ValteTor.Service.Google;

namespace ValteTor.Skill
{
    public sealed class GoogleSkill : ValteTor.Core.SearchEngineSkill
    {
        public GoogleSkill()
        {
            Connector = new GoogleSearchConnector(
                Setting.Instance.AIService.SearchEngineApiKey ?? string.Empty
                );
        }
    }
}
