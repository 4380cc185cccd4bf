namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// Attribute of a validator whose check can be negated.
    /// </summary>
    public abstract class ValueValidatorAttribute : ValidatorAttribute
    {
        private bool negated;

        /// <summary>
        /// When true the value must fail the check instead of passing it.
        /// </summary>
        public bool Negated
        {
            get { return negated; }
            set { negated = value; }
        }

        protected override void InitBaseScript()
        {
            base.InitBaseScript();
            AddScriptProperty("negated", negated, false);
        }
    }
}
