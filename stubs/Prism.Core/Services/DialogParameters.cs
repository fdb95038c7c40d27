// Stand-in for Prism (Prism.Core): the app only imports Prism.Services.Dialogs; this parameters type gives it a member.
using Prism.Common;

namespace Prism.Services.Dialogs
{
    public class DialogParameters : ParametersBase
    {
    }
}
