/*
 * Base exception for the library; its message defaults to an empty string.
 */
using System;

namespace JalviTec.ORM
{
    public class ORMException : Exception
    {
        public ORMException(string message = "") : base(message) { }
    }
}
