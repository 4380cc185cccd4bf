namespace JalviTec.ORM.DapperExtensions
{
    /// <summary>
    /// A condition that writes itself as SQL; its values go into the parameters and are named in
    /// the text.
    /// </summary>
    public interface IPredicate
    {
        string GetSql(IORMContext ormContext, SqlParameters parameters);
    }

    public interface IBasePredicate : IPredicate
    {
        string PropertyName { get; set; }
    }

    public interface IFieldPredicate : IBasePredicate
    {
    }

    public interface IPropertyPredicate : IBasePredicate
    {
    }

    public interface IBetweenPredicate : IBasePredicate
    {
    }

    public interface IPredicateGroup : IPredicate
    {
    }

    public interface ISort
    {
        string PropertyName { get; set; }
        bool Ascending { get; set; }
    }

    /// <summary>
    /// Comparison of a predicate; Eq is the default.
    /// </summary>
    public enum Operator
    {
        Eq,
        Gt,
        Ge,
        Lt,
        Le,
        Like
    }

    public enum GroupOperator
    {
        And,
        Or
    }
}
