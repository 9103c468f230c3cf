/*
 * Contract the dynamically compiled classes implement so the host can invoke them.
 */
namespace ProcessList
{
    public interface IScript
    {
        object Run(CNode node);
    }
}
