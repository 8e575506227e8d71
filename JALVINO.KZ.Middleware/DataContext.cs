/*
 * Builds a context holding one new LocalService for calling the service.
 */
using JALVINO.KZ.Middleware.Service;

namespace JALVINO.KZ.Middleware
{
    public class DataContext
    {
        public LocalService LocalService { get; private set; }

        public static DataContext Create()
        {
            return new DataContext { LocalService = new LocalService() };
        }
    }
}
