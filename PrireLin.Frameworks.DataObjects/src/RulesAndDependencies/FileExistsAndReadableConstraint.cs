/*
 * Constraint for a StringDataObject that holds a file path. PerformDbCChecks requires that data
 * object type, and Calculate returns true only when the file exists and can be opened for reading.
 */
using System;
using System.Security;
using System.Security.Cryptography;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using System.IO;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    public class FileExistsAndReadableConstraint : ConstraintBase
    {
        public override void PerformDbCChecks()
        {
            DbC.Require(this, this.DataObject is StringDataObject, "This constraint is for StringDataObjects");

        }

        public override bool Calculate()
        {

            var file = ((StringDataObject)this.DataObject).Value;

            // A null, empty or whitespace-only path returns false without any file system access.
            if (String.IsNullOrEmpty(file) || file.Trim().Length == 0) 
                return false;

            if (File.Exists(file))
            {
                // Existing is not enough: if opening the file throws, Calculate returns false.
                try
                {
                    var fs = File.OpenRead(file);
                    if (fs != null)
                    {
                        fs.Close();
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                
            }
            return false;
        }
    }
}
