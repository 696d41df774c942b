// Stand-in for EasyUI.Toast (the EasyUI Toast package). Only its namespace is imported today.
namespace EasyUI.Toast
{
    public static class Toast { }
}
