/*
 * Writes tagged log lines to the Unity console and, optionally, to a daily text file. In debug
 * builds, D prints unless CloseD muted its tag; otherwise D prints only tags enabled by OpenD. I,
 * W and E always print. Each printed line also goes to WriteToFile, which opens an append stream
 * on first use and creates a LoggerGameObject whose OnDisable flushes and closes the shared
 * stream.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Globalization;

namespace net.zalritra.util
{
    public class Logger : MonoBehaviour
    {

        /// <summary>
        /// Read from ADKey once, when the class is initialised; it decides which of OpenD and
        /// CloseD has any effect.
        /// </summary>
        public static readonly bool isDebug = ADKey.debug;

        /// <summary>
        /// Checked on every write while no stream is open, and switched off if opening the file
        /// fails.
        /// </summary>
        public static bool useLogFile = false;

        static readonly String TAGSPLIT = "==>";

        private static StreamWriter writeStream = null;

        /// <summary>
        /// Tags muted in debug builds. Matching uses Equals, so a string tag and an object tag that
        /// print the same text are different tags.
        /// </summary>
        private static List<object> closeTagList;

        private static List<object> openTagList;

        /// <summary>
        /// Takes effect only when isDebug is false; adding a tag twice is ignored.
        /// </summary>
        public static void OpenD(object tag)
        {

            if (!isDebug)
            {

                if (openTagList == null)
                {
                    openTagList = new List<object>();
                }

                if (!openTagList.Contains(tag))
                {
                    openTagList.Add(tag);
                }
            }

        }

        /// <summary>
        /// Takes effect only when isDebug is true; adding a tag twice is ignored.
        /// </summary>
        public static void CloseD(object tag)
        {

            if (isDebug)
            {

                if (closeTagList == null)
                {
                    closeTagList = new List<object>();
                }

                if (!closeTagList.Contains(tag))
                {
                    closeTagList.Add(tag);
                }

            }

        }

        public static void D(object tag, object msg)
        {

            if (isDebug)
            {
                if (closeTagList != null && closeTagList.Contains(tag))
                {
                    return;
                }

                if (tag is UnityEngine.Object)
                {
                    // Passing a UnityEngine.Object as the context links the console entry to that
                    // object. The text is the tag's string, "==>", then the message, for example
                    // "Player==>hit".
                    Debug.Log(tag + TAGSPLIT + msg, (UnityEngine.Object)tag);
                }
                else
                {
                    Debug.Log(tag + TAGSPLIT + msg);
                }

                WriteToFile("Debug: " + tag + TAGSPLIT + msg);
            }
            else
            {
                if (openTagList != null && openTagList.Contains(tag))
                {
                    if (tag is UnityEngine.Object)
                    {
                        Debug.Log(tag + TAGSPLIT + msg, (UnityEngine.Object)tag);
                    }
                    else
                    {
                        Debug.Log(tag + TAGSPLIT + msg);
                    }

                    WriteToFile("Debug: " + tag + TAGSPLIT + msg);
                }
            }

        }

        public static void I(object tag, object msg)
        {

            if (tag is UnityEngine.Object)
            {
                Debug.Log(tag + TAGSPLIT + msg, (UnityEngine.Object)tag);
            }
            else
            {
                Debug.Log(tag + TAGSPLIT + msg);
            }

            WriteToFile("Info:  " + tag + TAGSPLIT + msg);
        }

        public static void W(object tag, object msg)
        {

            if (tag is UnityEngine.Object)
            {
                Debug.LogWarning(tag + TAGSPLIT + msg, (UnityEngine.Object)tag);
            }
            else
            {
                Debug.LogWarning(tag + TAGSPLIT + msg);
            }

            WriteToFile("Warn:  " + tag + TAGSPLIT + msg);
        }

        public static void E(object tag, object msg)
        {

            if (tag is UnityEngine.Object)
            {
                Debug.LogError(tag + TAGSPLIT + msg, (UnityEngine.Object)tag);
            }
            else
            {
                Debug.LogError(tag + TAGSPLIT + msg);
            }

            WriteToFile("Error: " + tag + TAGSPLIT + msg);
        }

        public static void E(object tag, Exception ex)
        {

            if (tag is UnityEngine.Object)
            {
                Debug.LogException(ex, (UnityEngine.Object)tag);
            }
            else
            {
                Debug.LogException(ex);
            }

            // The file gets only the exception message, while the console gets the full exception
            // with its stack trace.
            WriteToFile("Exception: " + tag + TAGSPLIT + ex.Message);
        }

        public static void InitWriteStream()
        {
            if (useLogFile)
            {

                if (writeStream == null)
                {
                    try
                    {
                        // Creates the host object once so that its OnDisable can later close the
                        // stream.
                        if (!GameObject.Find("LoggerGameObject"))
                        {
                            new GameObject("LoggerGameObject").AddComponent<Logger>();
                        }

                        string root = net.zalritra.util.SystemUtils.getRootDir() + "zalritra/logs/";
                        if (!Directory.Exists(root))
                        {
                            Directory.CreateDirectory(root);
                        }

                        // The file is named by the date at the moment the stream opens, so a run
                        // that crosses midnight keeps writing to the first day's file.
                        writeStream = File.AppendText(root + DateTime.Now.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo) + ".txt");
                        Debug.Log("Logger file(" + root + ");");

                    }
                    catch (Exception ex)
                    {
                        // With useLogFile off, the WriteToFile call inside E returns without
                        // retrying, so logging the failure cannot recurse.
                        useLogFile = false;
                        E("Logger", ex);
                    }
                }
            }
        }

        public static void WriteToFile(String line)
        {

            InitWriteStream();

            if (writeStream != null)
            {
                // Lines are not flushed here, so they reach the disk when the buffer fills or when
                // OnDisable flushes it.
                writeStream.WriteLine("[" + DateTime.Now.ToString("yy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo) + "]" + line);
            }

        }

        /// <summary>
        /// Resetting writeStream to null lets a later write open the file again.
        /// </summary>
        void OnDisable()
        {

            if (writeStream != null)
            {
                try
                {
                    writeStream.WriteLine("\r\n\n");
                    writeStream.Flush();
                    writeStream.Close();
                    writeStream = null;
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }

        }

    }
}
