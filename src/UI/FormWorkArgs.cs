/*
 * Bundles text, a success flag and an arbitrary result for passing between forms. FrmDBList fills
 * Title and Name to label its setting panels.
 */
namespace ServiceManager.UI
{
    public class FormWorkArgs
    {
        public string Title { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
        public bool Success { get; set; }

        public object Result { get; set; }

        public FormWorkArgs()
        {

        }

        public FormWorkArgs(object arg)
        {
            Result = arg;
        }
    }
}
