/*
 * Status of one level; tests show 1 to 3 stars give Complited1 to Complited3.
 */
namespace calvolor.services
{
    public enum LevelStatus
    {
        Closed,
        Opened,
        Complited1,
        Complited2,
        Complited3
    }
}
