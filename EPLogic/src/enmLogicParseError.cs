/*
 * Result codes for logic parsing: OK or InvalidName.
 */
namespace EPLogic
{

    public enum enmLogicParseError
    {

        OK,
        InvalidName,
    }


}
