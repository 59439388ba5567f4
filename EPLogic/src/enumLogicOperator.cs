/*
 * Six comparison operators for logic expressions, ordered Great through NotEq.
 */
namespace EPLogic
{

    public enum enumLogicOperator
    {

        Great,
        GreatEq,
        Eq,
        Less,
        LessQe,
        NotEq
    }



}
