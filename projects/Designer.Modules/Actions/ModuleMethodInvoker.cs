using System;
using System.Windows.Forms;
using System.Reflection;

namespace Quaretix.ValleTra.Designer.Modules.Actions {
  /// <summary>
  /// Ovladaè cizích metod
  /// </summary>
  public class ModuleMethodInvoker {

    /// <summary>
    /// Vrací výsledek metody s daným názvem, která má daný poèet parametrù
    /// </summary>
    /// <param name="methodName">Název metody</param>
    /// <param name="parameters">Parametry metody</param>
    /// <returns>Výsledek metody</returns>
    public object InvokeMethod(string methodName, params object[] parameters) {
      object retValue = null;

      //Projdeme metody
      MethodInfo[] mi = this.GetType().GetMethods();
      foreach (MethodInfo itemMethodInfo in mi) {

        //Kotnrola jména
        if (String.Compare(itemMethodInfo.Name, methodName, true) == 0) {

          //Kontrola poètu argumentù
          ParameterInfo[] parameterInfos = itemMethodInfo.GetParameters();
          if (parameterInfos.Length == parameters.Length) {
            // When nothing matches, the method returns null, which looks the same as a matched
            // void or null-returning method. Exceptions from the target arrive wrapped in
            // TargetInvocationException.
            retValue = itemMethodInfo.Invoke(this, parameters);
            break;
          }
        }

      }

      return retValue;
    }
  }
}
