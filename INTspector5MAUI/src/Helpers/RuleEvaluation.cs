/*
 * Immutable result of evaluating one parameter rule. All properties are init-only; TranslationId
 * defaults to "", UsedParameterIds to an empty array and DebugInfo to null.
 */
using System.Collections.Generic;

namespace INTspector5MAUI.Helpers
{
    /// <summary>
    /// Auswertung einer Parameterregel durch die RuleEngine
    /// </summary>
    public sealed class RuleEvaluation
    {
        public int ParameterRegelId { get; init; }
        public string TranslationId { get; init; } = "";
        public RuleStatus Status { get; init; }
        public IReadOnlyList<int> UsedParameterIds { get; init; } = Array.Empty<int>();
        public string DebugInfo { get; init; }
    }
}
