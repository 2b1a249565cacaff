// Stand-in for Boo's runtime (Boo.Lang), which NuGet does not serve: only the op_Addition forms
// that the scripts call, joining the two sides as text.
namespace Boo.Lang.Runtime;

public static class RuntimeServices
{
   public static string op_Addition(string lhs, string rhs)
   {
     return lhs + rhs;
   }

   public static string op_Addition(object lhs, string rhs)
   {
     return lhs + rhs;
   }

   public static string op_Addition(string lhs, object rhs)
   {
     return lhs + rhs;
   }
}
