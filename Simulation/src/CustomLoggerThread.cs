/*
 * Batches Unity log messages by a hash of text plus stack trace, so repeats only raise a count. A
 * below-normal-priority background thread flushes every five seconds: it writes each non-empty
 * entry with its count to the console, reports errors and exceptions remotely, then subtracts the
 * flushed count. The component survives scene loads, and on enable flushes and drops the entries
 * left at zero. On quit it stops the loop, flushes once more and closes the writer.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;

public class CustomLoggerThread : MonoBehaviour
{
    private const uint SEED = 8938176;

    private static volatile bool _quitThread;

    /// <summary>
    /// Maps the message hash to its entry; flushing lowers the count by what it wrote rather than
    /// removing the entry.
    /// </summary>
    private static ConcurrentDictionary<uint, ErrorEntry> _batchedErrorLogs = new ConcurrentDictionary<uint, ErrorEntry>();

    private static System.Collections.Generic.Dictionary<string, string> _details = new System.Collections.Generic.Dictionary<string, string>();

    private static StringBuilder _stringBuilder = new StringBuilder();

    private static Thread _lowPrioThread;

    private static string _stackTrace;

    private static string _logString;
    
    private static volatile bool _isFlushing;

    private static readonly object _flushLock = new object();

    private static readonly object _logLock = new object();
    
    /// <summary>
    /// Runs once before the class is first used, so the log hook and flush thread exist before any
    /// instance wakes; the background flag keeps the thread from holding the process open.
    /// </summary>
    static CustomLoggerThread()
    {
        ConsoleLogWriter.Initialize();
        
        //Install the unity logger callback
        UnityLoggerCallback.AddLogger(OnLog);

        _lowPrioThread = new Thread(StartQueue) { IsBackground = true };
        _lowPrioThread.Priority = ThreadPriority.BelowNormal;
        _lowPrioThread.Start();
    }

    private static void OnLog(string logString, string stackTrace, LogType logType, Thread thread)
    {
        lock (_logLock)
        {
        _stringBuilder.Length = 0;
        
        _stringBuilder.Append(logString);
        _stringBuilder.Append(stackTrace);

        byte[] outBytes = Encoding.UTF8.GetBytes(_stringBuilder.ToString());

        // Hashing message and trace together gives the same text from a different call site its
        // own entry.
        uint hash = Murmur3.MurmurHash3_x86_32(outBytes, (uint) outBytes.Length, SEED);
        
        _logString = logString;
        _stackTrace = stackTrace;

        // ErrorEntry is a struct, so the update lambda must return its incremented copy for the
        // dictionary to store it; three identical errors before a flush leave one entry with Count
        // 3.
        _batchedErrorLogs.AddOrUpdate(hash, (uint key) => new ErrorEntry(_logString, _stackTrace, logType), (uint key, ErrorEntry oldValue) =>
        {
            oldValue.Count++;
            return oldValue;
        });
        }
    }

    private static void StartQueue(object state)
    {
        Thread.Sleep(1000);
        Thread.MemoryBarrier();

        while (!_quitThread)
        {
            lock (_flushLock)
            {
                if (_quitThread) break;

                FlushRemoteLogger();
            
                ConsoleLogWriter.Flush();
            }
            
            //This 5 second batch should be a sweet spot
            Thread.Sleep(5000);
            Thread.MemoryBarrier();
        }
    }

    private static void FlushRemoteLogger()
    {
        Thread.MemoryBarrier();
        
        // Skips the pass when another caller has set the flag and not yet cleared it.
        lock (_flushLock)
        {
            if (_isFlushing) return;

            _isFlushing = true;
        }

        Thread.MemoryBarrier();

        foreach (var keypair in _batchedErrorLogs)
        {
            ErrorEntry batch = keypair.Value;

            ushort count = batch.Count;

            //Check for empty
            if (count == 0)
                continue;

            string countAsString = batch.Count.ToString();

            // For a count of 3 the console line carries CUSTOM_LOGGER_D3_CUSTOM_LOGGER ahead of
            // the message, and the same count goes into the remote details.
            _details.Clear();
            _details["Count"] = countAsString;

            //Build the log message
            Utility.Console.SystemLog(FastConcatUtility.FastConcat("CUSTOM_LOGGER_D", countAsString, "_CUSTOM_LOGGER", batch.GetMessage()));

            //Get the stack trace, we must send this manually, do not rely on the logger
            string stackTrace = batch.GetStackTrace();
            if (!string.IsNullOrEmpty(stackTrace))
            {
                Utility.Console.SystemLog(stackTrace);
            }

            if (batch.ReportRemotely)
            {
                LoggerUtilities.LogErrorRemotely(batch.GetMessage(), stackTrace, _details);
            }

            // Subtracting the flushed count keeps the key, so the entry is skipped until that
            // message logs again; if the key is gone, a default entry with a zero count is added.
            _batchedErrorLogs.AddOrUpdate(keypair.Key, new ErrorEntry(), (key, old) =>
            {
                old.Count = (ushort) (old.Count - count);
                return old;
            });
        }

        _isFlushing = false;

        Thread.MemoryBarrier();
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        FlushRemoteLogger();
        
        foreach (var keypair in _batchedErrorLogs)
        {
            if (keypair.Value.Count == 0)
                ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<uint, ErrorEntry>>) _batchedErrorLogs).Remove(keypair);
        }
    }

    private void OnApplicationQuit()
    {
        // Ends the background loop at its next check, and the flush below covers anything logged
        // since its last pass.
        lock (_flushLock)
        {
        _quitThread = true;
        Thread.MemoryBarrier();
        
        FlushRemoteLogger();

        ConsoleLogWriter.Close();
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    private struct ErrorEntry
    {
        public ushort Count;
        private readonly string logString;
        private readonly string stackTrace;
        public bool ReportRemotely;

        public ErrorEntry(string logString, string stackTrace, LogType e)
        {
            Count = 1;
            this.logString = logString;
            this.stackTrace = stackTrace;
            ReportRemotely = e == LogType.Exception || e == LogType.Error;
        }

        public string GetMessage()
        {
            return logString;
        }

        public string GetStackTrace()
        {
            return stackTrace;
        }
    }
}
