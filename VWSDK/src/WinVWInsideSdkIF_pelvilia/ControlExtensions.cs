/*
 * Creates a new control of type T and copies onto it every writable public instance property of
 * the source except WindowTarget.
 */
using System;
using System.Reflection;

namespace WinVWInsideSdkIF_pelvilia
{
   public static class ControlExtensions
   {
       public static T Clone<T>(this T controlToClone) where T : System.Windows.Forms.Control
       {
           // typeof(T) is the compile-time type, so properties found only on a derived runtime
           // type are not copied.
           PropertyInfo[] controlProperties =
           typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
           // T needs a public parameterless constructor, or this throws.
           T instance = Activator.CreateInstance<T>();
           foreach (PropertyInfo propInfo in controlProperties)
           {
              if (propInfo.CanWrite)
              {
                   if(propInfo.Name!="WindowTarget")
                       propInfo.SetValue(instance, propInfo.GetValue(controlToClone, null), null);
              }
           }
           return instance;
       }
   }
}
