/*
 * Extends the regular-expression validation rule so the error message is given with the pattern in
 * one constructor call.
 */
using System.ComponentModel.DataAnnotations;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 验证规则：值须匹配正则表达式，否则以message为错误信息。
    /// </summary>
    public class PatternRuleAttribute : RegularExpressionAttribute
    {
        public PatternRuleAttribute(string pattern, string message) : base(pattern)
        {
            ErrorMessage = message;
        }
    }
}
