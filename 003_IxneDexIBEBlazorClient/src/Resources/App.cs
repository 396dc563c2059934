namespace IxneDex.IBE.Blazor.Client.Resources
{
    /// <summary>
    /// Marker class for the client's texts: IStringLocalizer&lt;App&gt; reads App.resx beside this
    /// file (German). It holds no members.
    /// </summary>
    public class App
    {
    }
}
