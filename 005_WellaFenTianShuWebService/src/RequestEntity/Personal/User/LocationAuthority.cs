/*
 * Two privacy settings, where zero, the unset default, means Hidden.
 */
namespace WellaFen.TianShu.WebService.RequestEntity.Personal.User
{
    /// <summary>
    /// 隐私权限
    /// </summary>
    public enum LocationAuthority
    {
        Hidden      = 0,
        Public      = 1
    }
}
