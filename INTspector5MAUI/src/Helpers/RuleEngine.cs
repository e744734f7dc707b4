/*
 * Compiles small arithmetic and boolean rule expressions over numbered parameters and evaluates
 * them against a map of parameter values. Evaluate takes a ParameterRule and skips the two ignored
 * keywords. Otherwise it fetches or builds a CompiledRule: SplitSeverity strips a leading ! that
 * marks error severity, Tokenizer turns the text into tokens ending in End, and Parser builds a
 * tree of INode objects by recursive descent. The tree is evaluated through an EvalContext that
 * supplies parameter values, and a true result becomes Fail or Warning by severity while false
 * becomes Pass. Compiled rules are cached per rule id, and any exception during compilation or
 * evaluation becomes a Fail result carrying the exception message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using XamarinDatalayerPCL.DAO;

namespace INTspector5MAUI.Helpers
{
    public sealed class RuleEngine
    {
		/// <summary>
		/// Keyed only by ParameterRegelId, so a rule whose Expression changes under the same id
		/// keeps evaluating its first compiled form.
		/// </summary>
		readonly ConcurrentDictionary<int, CompiledRule> _cache = new();

		/// <summary>
		/// GetOrAdd stores nothing when Compile throws, so a malformed rule is compiled again and
		/// fails again on every call. Under concurrent first calls the factory may run more than
		/// once, but only one result is kept.
		/// </summary>
		CompiledRule GetCompiled(ParameterRule rule)
        {
            return _cache.GetOrAdd(rule.ParameterRegelId, _ => Compile(rule));
        }

		// disabled rules
		static bool ShouldIgnoreRule(ParameterRule rule)
		{
			// The whole trimmed expression must equal one keyword, ignoring case. A marked form
			// such as !expert is not ignored here; it reaches Compile, where the dropped letters
			// leave only End and parsing throws.
			var expr = (rule.Expression ?? "").Trim();

			return expr.Equals("expert", StringComparison.OrdinalIgnoreCase)
				|| expr.Equals("novisible", StringComparison.OrdinalIgnoreCase);
		}

        /// <summary>
        /// Returns Pass when the expression is false, and Fail (error severity) or Warning when it
        /// is true, so expressions describe the violating condition. treatMissingAsZero decides
        /// whether an absent parameter reads as 0 or throws, which ends in Fail.
        /// </summary>
        public RuleEvaluation Evaluate(ParameterRule rule, IReadOnlyDictionary<int, double> parameterValues, bool treatMissingAsZero = false)
        {
			if (ShouldIgnoreRule(rule))
			{
				return new RuleEvaluation
				{
					ParameterRegelId = rule.ParameterRegelId,
					TranslationId = rule.TranslationId,
					Status = RuleStatus.Pass,
					UsedParameterIds = Array.Empty<int>(),
					DebugInfo = "ignored rule (expert/novisible)"
				};
			}

			// Declared outside try so the catch can report used ids. When compilation itself threw
			// it is still default and its UsedParameterIds is null, hence the fallback to an empty
			// array.
			CompiledRule compiled = default;

            try
            {
                compiled = GetCompiled(rule);
                var ok = compiled.Evaluate(parameterValues, treatMissingAsZero);
                var status = ok ? (compiled.Severity == RuleSeverity.Error ? RuleStatus.Fail : RuleStatus.Warning) : RuleStatus.Pass;

                return new RuleEvaluation
                {
                    ParameterRegelId = rule.ParameterRegelId,
                    TranslationId = rule.TranslationId,
                    Status = status,
                    UsedParameterIds = compiled.UsedParameterIds
                };
            }
            catch (Exception ex)
            {
                return new RuleEvaluation
                {
                    ParameterRegelId = rule.ParameterRegelId,
                    TranslationId = rule.TranslationId,
                    Status = RuleStatus.Fail,
                    UsedParameterIds = compiled.UsedParameterIds ?? Array.Empty<int>(),
                    DebugInfo = ex.Message
                };
            }
        }

		/// <summary>
		/// Tokenizes once, collects the parameter ids from the tokens, then parses the same token
		/// list. Ids too large for int are skipped by the collecting loop but make ParsePrimary
		/// throw.
		/// </summary>
		static CompiledRule Compile(ParameterRule rule)
		{
			var (severity, expr) = SplitSeverity(rule.Expression);

			var tokenizer = new Tokenizer(expr);
			var tokens = tokenizer.Tokenize();

			// used params (for debug / pre-filter)
			var used = new HashSet<int>();
			foreach (var t in tokens)
			{
				if (t.Type == TokenType.Param && int.TryParse(t.Text.AsSpan(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
				{
					used.Add(id);
				}
			}

			var parser = new Parser(tokens);
			INode ast = parser.ParseExpression();
			// Requires that the parse consumed every token. For "1 2", ParseExpression stops after
			// 1 and this throws on the Number token.
			parser.Expect(TokenType.End);

			return new CompiledRule(
				Id: rule.ParameterRegelId,
				Severity: severity,
				Ast: ast,
				UsedParameterIds: new List<int>(used));
		}

		/// <summary>
		/// A leading ! is always read as the error marker, never as logical not: "!$1 &gt; 3"
		/// becomes an error rule "$1 &gt; 3". Null or blank input yields an empty warning
		/// expression, which later fails to parse.
		/// </summary>
		static (RuleSeverity severity, string expr) SplitSeverity(string raw)
		{
			raw = raw?.Trim() ?? "";
			if (raw.StartsWith("!"))
			{
				return (RuleSeverity.Error, raw.Substring(1).Trim());
			}
			return (RuleSeverity.Warning, raw);
		}

		/// <summary>
		/// Collects the distinct parameter ids without parsing, so it works on expressions that
		/// would not compile. Tokenizer errors such as a bare $ still throw. The list order follows
		/// the HashSet and is not defined.
		/// </summary>
		public static IReadOnlyList<int> ExtractParameterIds(string expression)
        {
			var (_, expr) = SplitSeverity(expression);
			var tokenizer = new Tokenizer(expr);
			var tokens = tokenizer.Tokenize();

			var ids = new HashSet<int>();
			foreach (var t in tokens)
			{
				if (t.Type == TokenType.Param && int.TryParse(t.Text.AsSpan(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
				{
					ids.Add(id);
				}
			}

			return new List<int>(ids);
		}

		public enum RuleSeverity
		{
			Warning,
			Error
		}

		/// <summary>
		/// Evaluate reduces the tree's result to a truth value. A number counts as true when its
		/// magnitude exceeds double.Epsilon, so 0 and NaN (for example from 0/0) are false, while
		/// 1/0, which is infinity, is true.
		/// </summary>
		readonly record struct CompiledRule(int Id, RuleSeverity Severity, INode Ast, IReadOnlyList<int> UsedParameterIds)
		{
			public bool Evaluate(IReadOnlyDictionary<int, double> values, bool missingAsZero)
			{
				var ctx = new EvalContext(values, missingAsZero);
				var res = Ast.Eval(ctx);
				return res.Kind switch
				{
					ValueKind.Number => Math.Abs(res.Number) > double.Epsilon,
					ValueKind.Bool => res.Bool,
					_ => throw new InvalidOperationException("Unsupported value kind")
				};
			}
		}

		readonly record struct Token(TokenType Type, string Text);

		//AST + eval
		enum BinaryOp
		{
			Add, Sub, Mul, Div,
			Eq, Neq, Gt, Ge, Lt, Le,
			And, Or
		}

		enum UnaryOp
		{
			Not, Neg
		}

		//Tokenizer
		sealed class Tokenizer
		{
			readonly string _s;
			int _i;

			/// <summary>
			/// Null text is treated as empty, which yields only the End token.
			/// </summary>
			public Tokenizer(string s) { _s = s ?? ""; }

			/// <summary>
			/// Scans left to right and always appends a final End token, which the parser relies on
			/// so that Peek never reads past the list.
			/// </summary>
			public List<Token> Tokenize()
			{
				var tokens = new List<Token>();

				while (true)
				{
					SkipWs();
					if (_i >= _s.Length)
					{
						tokens.Add(new Token(TokenType.End, ""));
						break;
					}

					char c = _s[_i];

					// Param $123
					if (c == '$')
					{
						var start = _i++;
						// A $ must be followed directly by at least one digit. The token keeps the
						// $, and consumers skip it with AsSpan(1).
						if (_i >= _s.Length || !char.IsDigit(_s[_i])) throw new FormatException("Expected digits after $");
						while (_i < _s.Length && char.IsDigit(_s[_i])) _i++;
						tokens.Add(new Token(TokenType.Param, _s.Substring(start, _i - start)));
						continue;
					}

					// Number
					if (char.IsDigit(c) || c == '.')
					{
						// Digits and dots are taken greedily with no check on how many dots
						// appear, so "1.2.3" becomes one token and fails later in double.TryParse,
						// while ".5" parses as 0.5.
						var start = _i;
						while (_i < _s.Length && (char.IsDigit(_s[_i]) || _s[_i] == '.')) _i++;
						tokens.Add(new Token(TokenType.Number, _s.Substring(start, _i - start)));
						continue;
					}

					// operators / punct
					if (Match("&&")) { tokens.Add(new Token(TokenType.AndAnd, "&&")); continue; }
					// These two-character checks run before the single-character switch so that
					// ">=" is not split into > and a dropped =, and "!=" is not read as Not.
					if (Match("||")) { tokens.Add(new Token(TokenType.OrOr, "||")); continue; }
					if (Match("==")) { tokens.Add(new Token(TokenType.EqEq, "==")); continue; }
					if (Match("!=")) { tokens.Add(new Token(TokenType.NotEq, "!=")); continue; }
					if (Match(">=")) { tokens.Add(new Token(TokenType.Ge, ">=")); continue; }
					if (Match("<=")) { tokens.Add(new Token(TokenType.Le, "<=")); continue; }

					// Any other character, including letters, a single = or a single &, is
					// consumed and silently dropped. "$1 = 2" therefore tokenizes as $1 2 and
					// fails at Expect(End).
					_i++;
					switch (c)
					{
						case '(': tokens.Add(new Token(TokenType.LParen, "(")); break;
						case ')': tokens.Add(new Token(TokenType.RParen, ")")); break;
						case '+': tokens.Add(new Token(TokenType.Plus, "+")); break;
						case '-': tokens.Add(new Token(TokenType.Minus, "-")); break;
						case '*': tokens.Add(new Token(TokenType.Star, "*")); break;
						case '/': tokens.Add(new Token(TokenType.Slash, "/")); break;
						case '!': tokens.Add(new Token(TokenType.Not, "!")); break;
						case '>': tokens.Add(new Token(TokenType.Gt, ">")); break;
						case '<': tokens.Add(new Token(TokenType.Lt, "<")); break;
						default: break;
					}
				}

				return tokens;
			}

			/// <summary>
			/// Advances past op only when the whole string matches at the current position;
			/// otherwise the position is left unchanged.
			/// </summary>
			bool Match(string op)
			{
				if (_i + op.Length > _s.Length) return false;
				for (int k = 0; k < op.Length; k++)
					if (_s[_i + k] != op[k]) return false;
				_i += op.Length;
				return true;
			}

			void SkipWs()
			{
				while (_i < _s.Length && char.IsWhiteSpace(_s[_i])) _i++;
			}
		}

		enum TokenType
		{
			End,
			Number,
			Param,
			LParen, RParen,
			Plus, Minus, Star, Slash,
			Not,
			AndAnd, OrOr,
			EqEq, NotEq, Gt, Ge, Lt, Le
		}

		/// <summary>
		/// Kind says which field is meaningful; the other holds 0 or false.
		/// </summary>
		readonly record struct Value(ValueKind Kind, double Number, bool Bool)
		{
			public static Value FromNumber(double n) => new(ValueKind.Number, n, false);
			public static Value FromBool(bool b) => new(ValueKind.Bool, 0, b);
		}

		enum ValueKind
		{
			Number,
			Bool
		}

		/// <summary>
		/// Recursive-descent parser with one method per precedence level, lowest first: ||,
		/// &amp;&amp;, comparisons, + and -, * and /, then unary and primary. Each binary level
		/// loops, so operators of one level associate to the left: "8 - 3 - 2" is (8 - 3) - 2 = 3.
		/// </summary>
		sealed class Parser
		{
			readonly List<Token> _t;
			int _p;

			public Parser(List<Token> tokens) { _t = tokens; }

			/// <summary>
			/// Needs no bounds check because End is consumed only by Expect(End), and every loop
			/// stops on it.
			/// </summary>
			Token Peek() => _t[_p];
			Token Next() => _t[_p++];

			public void Expect(TokenType type)
			{
				if (Peek().Type != type) throw new FormatException($"Expected {type} but got {Peek().Type}");
				_p++;
			}

			// Expression := OrExpr
			public INode ParseExpression() => ParseOr();

			INode ParseOr()
			{
				var left = ParseAnd();
				while (Peek().Type == TokenType.OrOr)
				{
					Next();
					var right = ParseAnd();
					left = new BinaryNode(BinaryOp.Or, left, right);
				}
				return left;
			}

			INode ParseAnd()
			{
				var left = ParseComparison();
				while (Peek().Type == TokenType.AndAnd)
				{
					Next();
					var right = ParseComparison();
					left = new BinaryNode(BinaryOp.And, left, right);
				}
				return left;
			}

			/// <summary>
			/// Comparisons also chain left to right, and their boolean results later read as 1 or
			/// 0: "5 &gt; 3 &gt; 0" is (5 &gt; 3) &gt; 0, which is 1 &gt; 0, true.
			/// </summary>
			INode ParseComparison()
			{
				var left = ParseAddSub();

				while (true)
				{
					var tt = Peek().Type;
					BinaryOp? op = tt switch
					{
						TokenType.EqEq => BinaryOp.Eq,
						TokenType.NotEq => BinaryOp.Neq,
						TokenType.Gt => BinaryOp.Gt,
						TokenType.Ge => BinaryOp.Ge,
						TokenType.Lt => BinaryOp.Lt,
						TokenType.Le => BinaryOp.Le,
						_ => null
					};
					if (op is null) break;

					Next();
					var right = ParseAddSub();
					left = new BinaryNode(op.Value, left, right);
				}

				return left;
			}

			INode ParseAddSub()
			{
				var left = ParseMulDiv();
				while (true)
				{
					if (Peek().Type == TokenType.Plus)
					{
						Next();
						var right = ParseMulDiv();
						left = new BinaryNode(BinaryOp.Add, left, right);
						continue;
					}
					if (Peek().Type == TokenType.Minus)
					{
						Next();
						var right = ParseMulDiv();
						left = new BinaryNode(BinaryOp.Sub, left, right);
						continue;
					}
					break;
				}
				return left;
			}

			INode ParseMulDiv()
			{
				var left = ParseUnary();
				while (true)
				{
					if (Peek().Type == TokenType.Star)
					{
						Next();
						var right = ParseUnary();
						left = new BinaryNode(BinaryOp.Mul, left, right);
						continue;
					}
					if (Peek().Type == TokenType.Slash)
					{
						Next();
						var right = ParseUnary();
						left = new BinaryNode(BinaryOp.Div, left, right);
						continue;
					}
					break;
				}
				return left;
			}

			/// <summary>
			/// Unary operators bind tighter than * and / and recurse for stacking, so "-2 * 3" is
			/// (-2) * 3 and "!!$1" is Not(Not($1)). A ! only reaches this level when it is not the
			/// first character of the whole rule.
			/// </summary>
			INode ParseUnary()
			{
				if (Peek().Type == TokenType.Not)
				{
					Next();
					var e = ParseUnary();
					return new UnaryNode(UnaryOp.Not, e);
				}

				if (Peek().Type == TokenType.Minus)
				{
					Next();
					var e = ParseUnary();
					return new UnaryNode(UnaryOp.Neg, e);
				}

				return ParsePrimary();
			}

			/// <summary>
			/// Parenthesised input restarts at the lowest precedence and then demands the closing
			/// paren. Any other token, such as End after a trailing operator in "$1 +", throws.
			/// </summary>
			INode ParsePrimary()
			{
				var t = Peek();

				if (t.Type == TokenType.LParen)
				{
					Next();
					var inner = ParseExpression();
					Expect(TokenType.RParen);
					return inner;
				}

				if (t.Type == TokenType.Param)
				{
					Next();
					if (!int.TryParse(t.Text.AsSpan(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
						throw new FormatException("Invalid param token " + t.Text);
					return new ParamNode(id);
				}

				if (t.Type == TokenType.Number)
				{
					Next();
					if (!double.TryParse(t.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var n))
						throw new FormatException("Invalid number " + t.Text);
					return new NumberNode(n);
				}

				throw new FormatException($"Unexpected token {t.Type}");
			}
		}

		//nodes
		interface INode
		{
			Value Eval(EvalContext ctx);
		}

		/// <summary>
		/// Holds one evaluation's values map and missing-value policy; CompiledRule.Evaluate builds
		/// a new one per call.
		/// </summary>
		sealed class EvalContext
		{
			readonly IReadOnlyDictionary<int, double> _values;
			readonly bool _missingAsZero;

			public EvalContext(IReadOnlyDictionary<int, double> values, bool missingAsZero)
			{
				_values = values;
				_missingAsZero = missingAsZero;
			}

			/// <summary>
			/// A missing id returns 0 only when missingAsZero is set. Otherwise
			/// KeyNotFoundException propagates to RuleEngine.Evaluate, which reports Fail.
			/// </summary>
			public double GetParam(int id)
			{
				if (_values.TryGetValue(id, out var v)) return v;
				if (_missingAsZero) return 0;
				throw new KeyNotFoundException($"Missing parameter value for ${id}");
			}
		}

		sealed class NumberNode : INode
		{
			readonly double _n;
			public NumberNode(double n) { _n = n; }
			public Value Eval(EvalContext ctx) => Value.FromNumber(_n);
		}

		sealed class ParamNode : INode
		{
			readonly int _id;
			public ParamNode(int id) { _id = id; }
			public Value Eval(EvalContext ctx) => Value.FromNumber(ctx.GetParam(_id));
		}

		sealed class UnaryNode : INode
		{
			readonly UnaryOp _op;
			readonly INode _e;
			public UnaryNode(UnaryOp op, INode e) { _op = op; _e = e; }
			public Value Eval(EvalContext ctx)
			{
				var v = _e.Eval(ctx);
				return _op switch
				{
					UnaryOp.Not => Value.FromBool(!ToBool(v)),
					UnaryOp.Neg => Value.FromNumber(-ToNumber(v)),
					_ => throw new NotSupportedException()
				};
			}
		}

		sealed class BinaryNode : INode
		{
			readonly BinaryOp _op;
			readonly INode _l;
			readonly INode _r;
			public BinaryNode(BinaryOp op, INode l, INode r) { _op = op; _l = l; _r = r; }

			public Value Eval(EvalContext ctx)
			{
				// short-circuit booleans
				if (_op is BinaryOp.And or BinaryOp.Or)
				{
					// For && and || the right side is evaluated only when needed, so in "$1 == 0
					// || $2 > 5" a missing $2 does not throw when $1 is 0. The result is always a
					// boolean.
					var lb = ToBool(_l.Eval(ctx));
					if (_op == BinaryOp.And && !lb) return Value.FromBool(false);
					if (_op == BinaryOp.Or && lb) return Value.FromBool(true);
					var rb = ToBool(_r.Eval(ctx));
					return Value.FromBool(_op == BinaryOp.And ? (lb && rb) : (lb || rb));
				}

				var lv = _l.Eval(ctx);
				var rv = _r.Eval(ctx);

				// All other operators evaluate both sides and work on numbers after ToNumber.
				// Equality is exact double equality, and division follows IEEE rules, so dividing
				// by zero yields infinity or NaN rather than throwing. Neq is the negation of ==,
				// so it is true when either side is NaN.
				return _op switch
				{
					BinaryOp.Add => Value.FromNumber(ToNumber(lv) + ToNumber(rv)),
					BinaryOp.Sub => Value.FromNumber(ToNumber(lv) - ToNumber(rv)),
					BinaryOp.Mul => Value.FromNumber(ToNumber(lv) * ToNumber(rv)),
					BinaryOp.Div => Value.FromNumber(ToNumber(lv) / ToNumber(rv)),
					BinaryOp.Eq => Value.FromBool(ToNumber(lv) == ToNumber(rv)),
					BinaryOp.Neq => Value.FromBool(!(ToNumber(lv) == ToNumber(rv))),
					BinaryOp.Gt => Value.FromBool(ToNumber(lv) > ToNumber(rv)),
					BinaryOp.Ge => Value.FromBool(ToNumber(lv) >= ToNumber(rv)),
					BinaryOp.Lt => Value.FromBool(ToNumber(lv) < ToNumber(rv)),
					BinaryOp.Le => Value.FromBool(ToNumber(lv) <= ToNumber(rv)),
					_ => throw new NotSupportedException()
				};
			}
		}

		/// <summary>
		/// Booleans count as 1 or 0, so "($1 &gt; 2) + ($3 &gt; 4)" counts how many of the two
		/// comparisons hold.
		/// </summary>
		static double ToNumber(Value v) => v.Kind switch
		{
			ValueKind.Number => v.Number,
			ValueKind.Bool => v.Bool ? 1 : 0,
			_ => throw new InvalidOperationException()
		};

		/// <summary>
		/// Same truth rule as CompiledRule.Evaluate: a number beyond double.Epsilon in magnitude is
		/// true, and NaN is false.
		/// </summary>
		static bool ToBool(Value v) => v.Kind switch
		{
			ValueKind.Bool => v.Bool,
			ValueKind.Number => Math.Abs(v.Number) > double.Epsilon,
			_ => throw new InvalidOperationException()
		};

		/// <summary>
		/// Input to Evaluate. ParameterRegelId keys the compile cache and is copied to the result
		/// along with TranslationId. Expression holds the rule text with an optional leading ! for
		/// error severity.
		/// </summary>
		public sealed class ParameterRule
		{
			public int ParameterRegelId { get; init; }
			public string Expression { get; init; } = "";
			public string TranslationId { get; init; } = "";
		}
	}
}
