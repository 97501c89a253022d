// Stand-in for the Syncfusion controls: namespaces that the app imports without using anything from them.
namespace Syncfusion.Core.XForms { internal class Placeholder { } }
namespace Syncfusion.Data { internal class Placeholder { } }
namespace Syncfusion.SfListView.XForms { internal class Placeholder { } }
namespace Syncfusion.SfPopupLayout.XForms { internal class Placeholder { } }
namespace Syncfusion.XForms.AppearanceProvider { internal class Placeholder { } }
namespace Syncfusion.XForms.ListView { internal class Placeholder { } }
namespace Syncfusion.XForms.PullToRefresh { internal class Placeholder { } }
