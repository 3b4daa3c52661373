/*
 * Holds a provider type number and name pair, both read-only once built; the parameterless
 * constructor leaves the name null and the type zero.
 */
namespace ConsoleApplication1.model
{
    public class ProviderNameType
    {
        private int type;
        private string name;
        public string Name
        {
            get
            {
                return name;
            }
        }
        public int Type
        {
            get
            {
                return type;
            }
        }

        public ProviderNameType()
        {
        }

        public ProviderNameType(int type, string name)
        {
            this.type = type;
            this.name = name;
        }
    }
}
