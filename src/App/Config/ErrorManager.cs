using System;
using System.Collections.Generic;

namespace App.Config
{
    /// <summary>
    /// Records the exceptions that the game catches and logs each one.
    /// </summary>
    public class ErrorManager
    {
        private readonly List<Exception> myExceptions = new List<Exception>();

        public void registerException(Exception e, string message = "")
        {
            this.myExceptions.Add(e);
            Console.Error.WriteLine("Exception " + message + ": " + e);
        }

        public List<Exception> getExceptions()
        {
            return this.myExceptions;
        }
    }
}
