/*
 * Asks OneTimeScriptDB whether the named script file counts as updated and returns its answer
 * unchanged.
 */
using DataAccess;
using Common;
using BusinessRules;



namespace BusinessRules
{
    public class OneTimeScript
    {
        public bool isScriptUpdated(string scriptFileName)
        {
            OneTimeScriptDB oneTimeScript = new OneTimeScriptDB();
            return oneTimeScript.isScriptUpdated(scriptFileName);   
        }
        
    }
}
