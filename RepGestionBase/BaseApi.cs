/*
 * Exposes the library's API version through a static method, which returns the constant 1.
 */
using System;
namespace RepGestionBase
{
    public class BaseApi
    {
        public static double Version() { return 1; }
    }
}
