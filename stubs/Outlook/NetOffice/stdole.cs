// Stand-in for the stdole type library: the picture type that ribbon image callbacks return.
namespace stdole
{
    public interface IPictureDisp
    {
    }
}
