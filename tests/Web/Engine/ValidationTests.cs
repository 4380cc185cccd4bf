/*
 * Tests the attribute and rule based validator. ValidationManager.Validate checks a type's
 * properties and fields and turns each failure into a result carrying a tag and a message.
 * RenderScript writes the same checks out as client validator script. Checks come from attributes
 * on members and parameters, or from a ValidationRule registered at run time. Messages joins each
 * tag and message so that a whole result list can be compared in one assert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Galbenia.Web.Validation;
using Galbenia.Web.Validation.Validators;
using Xunit;

namespace Web.Tests.Engine
{
    public class ValidationTests
    {
        public class Line
        {
            /// <summary>
            /// Checked only through Order.Lines: it appears as a child node in the script and gives
            /// errors named by position.
            /// </summary>
            [MaxLength(3)]
            public string Code { get; set; }
        }

        public class Order
        {
            [MaxLength(5)]
            public string Code { get; set; }

            /// <summary>
            /// The lower bound is exclusive, so the length must be more than 2: "ab" fails and
            /// "abc" passes. Tag replaces the member name in both the result tag and the message.
            /// </summary>
            [MinLength(2, RangeBoundaryType.Exclusive, Tag = "名称")]
            public string Name;

            /// <summary>
            /// {0} is filled with the member name, giving the message that ends in Memo.
            /// </summary>
            [NotEmpty(MessageTemplate = "请填写{0}")]
            public string Memo { get; set; }

            /// <summary>
            /// 0 is inclusive and 100 exclusive, so 0 passes and 100 fails; in the script,
            /// inclusive shows as 1 and exclusive as 2.
            /// </summary>
            [Range(typeof(decimal), "0", RangeBoundaryType.Inclusive, "100", RangeBoundaryType.Exclusive)]
            public decimal Price { get; set; }

            /// <summary>
            /// Has no check of its own; Validate goes into each Line element.
            /// </summary>
            public List<Line> Lines { get; set; }
        }

        public class Customer
        {
            public string Phone { get; set; }
        }

        private static string[] Messages(ValidationResults results)
        {
            return results.Select(r => r.Tag + ":" + r.Message).ToArray();
        }

        /// <summary>
        /// Attributes on members and registered rules give error results carrying the member
        /// path, and RenderScript describes the same checks as client validators.
        /// </summary>
        [Fact]
        public void ValidateFindsAttributeAndRuleErrorsAndRendersClientValidators()
        {
            // Four members fail at once. Code is 6 long against a limit of 5, Memo is empty, Price
            // equals the exclusive upper bound, and Name is exactly the exclusive lower bound.
            Order order = new Order { Code = "ABCDEF", Name = "ab", Memo = "", Price = 100m };
            // Name, the one field, comes after the properties both here and in the rendered
            // script.
            Assert.Equal(new[]
            {
                "Code:“Code”长度必须小于等于“5”",
                "Memo:请填写Memo",
                "Price:“Price”必须在“0”和“100”之间",
                "名称:“名称”长度必须大于“2”"
            }, Messages(ValidationManager.Validate(typeof(Order), order)));
            // Every bound is met at its edge: Code at length 5, Name at 3 and Price at the
            // inclusive 0.
            Assert.True(ValidationManager.Validate(typeof(Order), new Order { Code = "ABCDE", Name = "abc", Memo = "m", Price = 0m }).IsValid);

            ValidationRule rule = new ValidationRule(typeof(Customer));
            // AddChild returns the child rule, so Add chains a second check onto Phone.
            rule.AddChild("Phone", new NotEmptyAttribute()).Add(new MaxLengthAttribute(4));
            ValidationManager.RegisterValidationRule(rule);
            // "12345" is not empty but is 5 long, so only the length check fails.
            Assert.Equal(new[] { "Phone:“Phone”长度必须小于等于“4”" },
                Messages(ValidationManager.Validate(typeof(Customer), new Customer { Phone = "12345" })));

            // The root key is empty and each member becomes a child node; a validator with no
            // options set is created without an argument object.
            Assert.Equal("{\"\": [], childNodes: [{\"Phone\": [$createValidator(NotEmptyValidator),"
                + "$createValidator(MaxLengthValidator, {\"upperBound\":4,\"upperBoundType\":1})]}]}",
                ValidationManager.RenderScript(typeof(Customer)));
            // Lines has no checks of its own but still appears, holding its Line children; the
            // decimal bounds print as 0.0 and 100.0.
            Assert.Equal("{\"\": [], childNodes: [{\"Code\": [$createValidator(MaxLengthValidator, {\"upperBound\":5,\"upperBoundType\":1})]},"
                + "{\"Memo\": [$createValidator(NotEmptyValidator, {\"messageTemplate\":\"请填写{0}\"})]},"
                + "{\"Price\": [$createValidator(RangeValidator, {\"lowerBound\":0.0,\"lowerBoundType\":1,\"upperBound\":100.0,\"upperBoundType\":2})]},"
                + "{\"Lines\": [], childNodes: [{\"Code\": [$createValidator(MaxLengthValidator, {\"upperBound\":3,\"upperBoundType\":1})]}]},"
                + "{\"Name\": [$createValidator(MinLengthValidator, {\"lowerBound\":2,\"lowerBoundType\":2})]}]}",
                ValidationManager.RenderScript(typeof(Order)));
        }

        /// <summary>
        /// Each list element is checked with its position in the message, and checking stops at the
        /// first failing element; a parent with errors is not descended into.
        /// </summary>
        [Fact]
        public void ListElementsAreNamedByPositionAndCheckingStopsAtTheFirstFailure()
        {
            Order order = new Order { Code = "A", Name = "abc", Memo = "m",
                Lines = new List<Line> { new Line { Code = "ok" }, new Line { Code = "long" }, new Line { Code = "long" } } };
            // The tag joins the path without a position, while the name in the message carries the
            // index [1].
            Assert.Equal(new[] { "Lines.Code:“Lines.Code[1]”长度必须小于等于“3”" },
                Messages(ValidationManager.Validate(typeof(Order), order)));

            // Now that Order's own Code fails, the lines are not checked and only the parent's
            // error remains.
            order.Code = "ABCDEFG";
            Assert.Equal(new[] { "Code:“Code”长度必须小于等于“5”" }, Messages(ValidationManager.Validate(typeof(Order), order)));
        }

        /// <summary>
        /// Negated turns the check round, so a length of up to 2 is the error; the method is used
        /// only for its parameters, through reflection.
        /// </summary>
        public void Save([MaxLength(2, Negated = true)] string code, int count)
        {
        }

        /// <summary>
        /// Bounds are checked when an attribute is made, a negated check fails inside its range,
        /// and a parameter without attributes reports that it has no validation.
        /// </summary>
        [Fact]
        public void BoundsAreCheckedAndNegatedChecksInvertTheRange()
        {
            // Ignore is refused as the boundary of a min length bound.
            Assert.Throws<ArgumentException>(() => new MinLengthAttribute(3, RangeBoundaryType.Ignore));
            // A lower bound of 5 above an upper bound of 1 is refused.
            Assert.Throws<ArgumentException>(() => new RangeAttribute(typeof(int), "5", RangeBoundaryType.Inclusive, "1", RangeBoundaryType.Inclusive));
            // A bound text that does not parse as the given type is refused, and the exception
            // names upperBound.
            ArgumentException e = Assert.Throws<ArgumentException>(() => new MaxLengthAttribute(typeof(int), "x", RangeBoundaryType.Inclusive));
            Assert.Equal("upperBound", e.ParamName);

            ParameterInfo[] parameters = typeof(ValidationTests).GetMethod("Save").GetParameters();
            ValidationResults results = new ValidationResults();
            bool hasValidation;
            // "ab" is 2 long and so inside the negated range, which makes it fail.
            ValidationManager.Validate(parameters[0], "ab", results, out hasValidation);
            Assert.True(hasValidation);
            Assert.Equal(new[] { "code:“code”长度不能小于等于“2”" }, Messages(results));
            // "abc" falls outside the range and passes; the same results collection is reused, so
            // it keeps the one earlier error.
            ValidationManager.Validate(parameters[0], "abc", results, out hasValidation);
            // count has no attributes, so hasValidation comes back false and nothing is added,
            // which leaves the count at 1.
            ValidationManager.Validate(parameters[1], 1, results, out hasValidation);
            Assert.False(hasValidation);
            Assert.Equal(1, results.Count);
        }
    }
}
