/*
 * Measures elapsed milliseconds with Environment.TickCount, adding to the total only when
 * CurrentTime is read. m_lastTick doubles as the running flag, with 0 meaning stopped. Start
 * zeroes the total, so Stop followed by Start restarts rather than resumes.
 */
namespace com.Lorvabex.GenericLibrary.DisplaySupport.Util
{

	public class StopWatch
	{
        /// <summary>
        /// Zero means stopped; otherwise it holds the tick count at Start or at the previous read.
        /// </summary>
        private int m_lastTick = 0;
        private long m_currentTime;
        private int m_sampleRate = 0;
        public bool IsRunning
        {
            get
            {
               
                if (m_lastTick==0)
                {return false;}

                return true;
            }
        }
        public void Start()
        {
            if (m_lastTick!=0)
                throw new System.ApplicationException("The stopwatch is running");
            
            // Retries until TickCount is nonzero so a real zero reading is not taken for the
            // stopped marker.
            while (m_lastTick==0)
                m_lastTick = System.Environment.TickCount;

            m_currentTime = 0;
        }

        /// <summary>
        /// Milliseconds between the two most recent reads of CurrentTime while running.
        /// </summary>
        public int SampleRate
        {
            get { return m_sampleRate; }
        }

        public void Stop()
        {
            // Only marks the watch stopped; time since the last CurrentTime read is not added to
            // the total.
            m_lastTick = 0;
           
        }

        public void Reset()
        {
            this.Stop();
            this.Start();
        }

        public long CurrentTime
        {
            get
            {
                
                // Each read adds the time since the previous read, e.g. Start at 1000, then reads
                // at 1040 and 1100 return 40 and 100, leaving SampleRate at 60.
                if (m_lastTick!=0)
                {
                    //calcualte the difference between the last tick and the current
                    int tmpTick = System.Environment.TickCount;
                    m_sampleRate = tmpTick - m_lastTick;
                    m_lastTick = tmpTick;
                    m_currentTime += m_sampleRate;
                   
                    return m_currentTime;
                }
                else
                {
                    //then just return the current time.
                    return m_currentTime;
                }

            }
        }

        


	}
}
