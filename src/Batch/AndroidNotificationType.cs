using System;
using System.Security.Cryptography;
using UnityEngine;

namespace Batch {
    /// <summary>
    /// Android only : Labels notification ignore or not vibration, sound or blinky light for push notification.
    ///
    /// <para>It is also the default settings if you don't specify custom settings for a push notification.</para>
    /// 
    /// <para>If you chose to ignore the vibration or the sound or the led lighting, then the user won't be able to activate them through your application settings.
    /// If you didn't ignore one of them, your application notification settings will be used.
    /// 
    /// Note that in Android 8 and up, devices does not used Batch SDK anymore to show notifications. If you are using Android 8 or higher, use notification channel and precise the id using the method
    /// <see cref="BatchNotification.SetAndroidChannelId"/> to bypass the user settings.</para>
    ///
    /// <para>
    /// See documentation there : http://doc.batch.com/android/advanced/push-behavior#ignoring-sound-and-vibration
    /// </para>
    /// </summary>
    [Flags]
    public enum AndroidNotificationType
    {
        /// <summary>
        /// None is zero, so it has no bits and HasFlag(None) is always true.
        /// </summary>
        None      = 0x0000, /**< Use settings from Batch dashboard or from your application */
        /// <summary>
        /// Each value is a distinct bit, so values combine with |. For example, Sound | Vibrate is
        /// 3 and all four together make 15.
        /// </summary>
        Sound     = 0x0001, /**< Play sound */
        Vibrate   = 0x0002, /**< Play vibration */
        Lights    = 0x0004, /**< Blinky light */
        Alert     = 0x0008  /**< Show notification */
    }
}
