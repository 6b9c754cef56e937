/*
 * Holds feature switches for ads, web, sharing and review, plus a release type that presets some
 * of them. Initialize selects the Normal type, whose setter turns sharing, review and wall ads on.
 * The AppPass type turns sharing and review off and leaves wall ads as they were.
 */
using UnityEngine;

public class SettingsData
{
    public enum ApplicationType
    {
        /// <summary>
        /// 通常
        /// </summary>
        Normal,

        /// <summary>
        /// ポイントサイト用
        /// </summary>
        AppPass
    }

    private bool m_enableAd = true;
    /// <summary>
    /// Starts off, unlike the other switches, until Initialize applies the Normal preset.
    /// </summary>
    private bool m_enableWallAd;
    private bool m_enableWeb = true;
    private bool m_enableShare = true;
    private bool m_enableReview = true;

    private ApplicationType m_releaseType;

    #region properties
    public bool EnableAd
    {
        get { return m_enableAd; }
        set { m_enableAd = value; }
    }

    public bool EnableWalAd
    {
        get { return m_enableWallAd; }
        set { m_enableWallAd = value; }
    }

    public bool EnableWeb
    {
        get { return m_enableWeb; }
        set { m_enableWeb = value; }
    }
    public bool EnableShare
    {
        get { return m_enableShare; }
        set { m_enableShare = value; }
    }
    public bool EnableReview
    {
        get { return m_enableReview; }
        set { m_enableReview = value; }
    }

    /// <summary>
    /// This setter is private, so within this class only Initialize assigns it. EnableAd and
    /// EnableWeb are never changed by it.
    /// </summary>
    private ApplicationType ReleaseType
    {
        get { return m_releaseType; }
        set
        {
            m_releaseType = value;

            switch (value)
            {
                case ApplicationType.Normal:
                    m_enableShare = true;
                    m_enableReview = true;
                    m_enableWallAd = true;
                    break;

                case ApplicationType.AppPass:
                    m_enableShare = false;
                    m_enableReview = false;
                    break;
            }
        }
    }

    public bool IsAppPass
    {
        get { return m_releaseType == ApplicationType.AppPass; }
    }

    #endregion

    #region methods

    public void Initialize()
    {
        ReleaseType = ApplicationType.Normal;

    }
    #endregion
}
