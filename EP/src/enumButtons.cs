/*
 * Button identifiers numbered 0 to 3, then 5 and 6.
 */
namespace EP
{
    enum enumButtons
    {
        EDIT,
        NEW,
        COPY,
        DELETE,
        SELECT = 5,
        CANCEL,
    }
}
