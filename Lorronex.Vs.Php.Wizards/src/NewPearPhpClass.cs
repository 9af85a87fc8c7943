/*
 * Produces the source text for a new PHP class that extends PEAR. It reads an embedded template
 * from this assembly and fills in its placeholders.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace Lorronex.Vs.Php.Wizards
{
    public class NewPearPhpClass : NewPhpClass
    {
        public NewPearPhpClass()
        {
        }

        public override string FileContent
        {
            get
            {
                Stream stream = GetType().Module.Assembly.GetManifestResourceStream("Lorronex.Vs.Php.Wizards.Templates.pearClass.php");
                StreamReader sr = new StreamReader(stream);
                string retVal = sr.ReadToEnd();
                sr.Close();
                // className is set in the base class. Each Replace swaps every occurrence of its
                // marker, so the template may repeat them.
                retVal = retVal.Replace("$$MYCLASS$$", this.className);
                retVal = retVal.Replace("$$PARENT$$", "extends PEAR");
                retVal = retVal.Replace("$$INCLUDE$$", "require_once(\"PEAR.php\");");
                return retVal;
            }
        }
    }
}
