/*
 * Holds one validation finding: the object at fault, its error and nested findings, forming a tree
 * that callers build by adding to InnerObjects.
 */
using System;
using System.Collections.Generic;

namespace WELDEREX.Flow.Kernel
{
    public class ValidateObject
    {

        public List<ValidateObject> InnerObjects { get; set; } = new List<ValidateObject>();

        public ValidateObject() 
        {         
        }

        /// <summary>
        /// Copies the nested findings and the error, but not ErrorObject.
        /// </summary>
        public ValidateObject(ValidateObject innerObject) 
        {
            InnerObjects.AddRange(innerObject.InnerObjects);
            Error = innerObject.Error;
        }

        public ValidateObject(object errObject)
        {
            ErrorObject = errObject;
        }

        public object ErrorObject { get; set; }

        public Exception Error {get; set; }
    }
}
