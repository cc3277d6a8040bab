// The maker's WorkFlow library: the names that frmMultipleCustumerWS imports from it (class WorkFlow, namespace WorkFlow.Shared).
namespace WorkFlow
{
    public class WorkFlow
    {
    }
}

namespace WorkFlow.Shared
{
}
