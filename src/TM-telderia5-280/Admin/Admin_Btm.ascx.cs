using System.Web.UI;

public partial class Admin_Admin_Btm : UserControl
{
}
