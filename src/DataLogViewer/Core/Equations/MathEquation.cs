using System;
using System.Collections.Generic;
using com.Lorvabex.DataLogViewer;

/// <summary>
/// This class is used for calculating a math equation.
/// </summary>
namespace com.Lorvabex.DataLogViewer.Core.Equations {
    /// <summary>
    /// A math equation
    /// </summary>
    public class MathEquation {
        /// <summary>
        /// Keyed by the operand equation, so one MathEquation instance can be added only once; a
        /// second Add throws.
        /// </summary>
        private Dictionary<MathEquation, MathOperation> m_operationsList =
            new Dictionary<MathEquation, MathOperation>();

        private List<MathTask> m_taskList = new List<MathTask>();

        private MathEquation m_init;
        private double m_initValue;
        private double m_value;
        private bool m_hasChanged;

        /// <summary>
        /// Create a new equation
        /// </summary>
        public MathEquation() {
        }

        /// <summary>
        /// Create a new equation
        /// </summary>
        public MathEquation( double initalValue ) {
            this.m_initValue = initalValue;
            // Marks the equation dirty so the first read of Value calculates it.
            m_hasChanged = true;
        }

        /// <summary>
        /// Initial equation to populate with, will calulate if the equations value has changed
        /// </summary>
        public MathEquation Initial {
            get { return this.m_init; }
            set {
                this.m_init = value;
                m_hasChanged = true;
            }
        }

        /// <summary>
        /// Get or set the intial value
        /// </summary>
        public double InitialValue {
            get { return this.m_initValue; }
            set {
                this.m_initValue = value;
                m_hasChanged = true;
            }
        }

        /// <summary>
        /// Get the final value, if a equation has been changed the value is recalculated
        /// </summary>
        public double Value {
            get {
                // Value recalculates only while the dirty flag is set. It does not see changes
                // made inside operand equations after the last calculation.
                if (m_hasChanged)
                    Calculate();
                return this.m_value;
            }
        }

        /// <summary>
        ///Determines if the equation has changed and needs to be re calculated. If you are re running the 
        ///same equation on a changing set of numbers, this is a usefully way of determining if the equation needs to be re-calculated.
        /// </summary>
        public bool HasChanged {
            get {
                return m_hasChanged;
            }
        }

        /// <summary>
        /// Add a new operation to the list.
        /// </summary>
        public void AddOperation(MathOperation operation, MathEquation value) {
            m_operationsList.Add(value, operation);
            m_hasChanged = true;
        }

        /// <summary>
        /// Add a new task
        /// </summary>
        public void AddTask(MathTask task) {
            m_taskList.Add(task);
            m_hasChanged = true;
        }

        /// <summary>
        /// Calculate the value of the equation
        /// </summary>
        public double Calculate() {
            // If there is a inital we do that frist
            if (this.m_init != null) {
                // An Initial equation overrides InitialValue, which is overwritten with its
                // result.
                this.m_init.Calculate();
                this.m_initValue = m_init.Value;
            }

            this.m_value = m_initValue;

            // Perform operation tasks
            foreach (KeyValuePair<MathEquation, MathOperation> pair in this.m_operationsList) {
                MathEquation eq = pair.Key;
                MathOperation operation = pair.Value;

                eq.Calculate();

                switch (operation) {
                    case MathOperation.Add:
                        m_value += eq.Value;
                        break;
                    case MathOperation.Subtract:
                        m_value -= eq.Value;
                        break;
                    case MathOperation.Multiply:
                        m_value *= eq.Value;
                        break;
                    case MathOperation.Divide:
                        // This is double division, so a zero divisor gives Infinity or NaN rather
                        // than throwing.
                        m_value /= eq.Value;
                        break;
                }
            }

            // Perform other tasks
            foreach (MathTask task in this.m_taskList) {
                switch (task) {
                    case MathTask.Absolute:
                        m_value = Math.Abs(m_value);
                        break;
                    case MathTask.Cos:
                        // The trigonometric tasks take the value in radians, as System.Math does.
                        m_value = Math.Cos(m_value);
                        break;
                    case MathTask.Sin:
                        m_value = Math.Sin(m_value);
                        break;
                    case MathTask.Tan:
                        m_value = Math.Tan(m_value);
                        break;
                }
            }

            m_hasChanged = false;
            return this.m_value;
        }
    }
}
