// Stand-in for Telerik UI for Blazor (not served by the registry): the enums and constants its parameters take.
namespace Telerik.Blazor
{
    public enum StringFilterOperator { Contains }

    public enum ColorFormat { Hex }
}

namespace Telerik.Blazor.Components
{
    public enum LoaderType { InfiniteSpinner, Pulsing }

    public static class LoaderSize
    {
        public const string Large = "lg";
        public const string Small = "sm";
    }
}
