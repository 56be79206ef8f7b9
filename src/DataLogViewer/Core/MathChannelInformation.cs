using System;
using System.ComponentModel;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using com.Lorvabex.DataLogViewer.Core.Equations;

namespace com.Lorvabex.DataLogViewer.Core
{
    /// <summary>
    /// Custom equation arguments to handle exceptions thrown by equations.
    /// </summary>
    public class EquationEventArgs : EventArgs
    {
        private string m_equation;
        private ChannelInformation[] m_variables;
        public EquationEventArgs(string equation, ChannelInformation[] variables)
        {
            m_equation = equation;
            m_variables = variables;
        }

        public string Equation
        {
            get { return m_equation; }
        }

        public ChannelInformation[] Variables
        {
            get { return m_variables; }
        }
    }

    /// <summary>
    /// A math channel is a math DataChannel in a log.
    /// This is used to store and apply an equation to an list of DataChannel objects.
    /// </summary>
    public class MathChannelInformation : ChannelInformation
    {
        #region Variables
        // The type of equation to use
        private EquationType m_equationType;

        // The string used to create the equation
        private string m_equationString = string.Empty;

        // The string description used by the user
        private string m_description = string.Empty;

        // The timeOperation to apply to this channel
        private TimeOperation m_timeOperation;

        // Variables
        private ChannelInformation[] m_variables;

        // Whether the equation is locked
        private bool m_lockEquation;

        #endregion

        #region Events

        /// <summary>
        /// Triggered when the math channel is updated.
        /// </summary>
        public event EquationEventHandler EquationChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new MathChannelInformation.
        /// </summary>
        /// <param name="name">The name of the math channel.</param>
        /// <param name="unitType">The unit type.</param>
        public MathChannelInformation(string name, UnitType unitType)
            : base(name, unitType)
        {
            // Math Channel information always starts with a custom channel
            m_equationType = EquationType.Custom;

            // Note: At startup, m_lockEquation will always be false, and is
            // used to make sure the equation doesn't get changed by and outside force
            m_lockEquation = false;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the enumerated EquationType.
        /// </summary>
        public EquationType EquationType
        {
            get { return m_equationType; }
        }

        /// <summary>
        /// Gets the equation string.
        /// </summary>
        public string EquationString
        {
            get
            {
                // Predefined equation types return their built-in text, so the stored string
                // applies only to Custom.
                if (m_equationType == EquationType.Custom) return m_equationString;
                return DataEquations.Equation(m_equationType);
            }
        }

        /// <summary>
        /// Gets custom equation description.
        /// </summary>
        public string Description
        {
            get
            {
                if (m_equationType != EquationType.Custom) return DataEquations.EquationDescription(m_equationType);

                // Return this description channel information description
                return m_description;
            }
            set
            {
                // You can only set description if this is not a pre-define channel
                if (m_equationType == EquationType.Custom) m_description = value;
            }
        }

        /// <summary>
        /// Gets the TimeOperation that is applied.
        /// </summary>
        public TimeOperation TimeOperation
        {
            get { return m_timeOperation; }
        }

        /// <summary>
        /// Gets the variables that are associated with this math channel.
        /// </summary>
        public ChannelInformation[] Variables
        {
            get { return m_variables; }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Sets a new equation up for this MathChannelInformation.
        /// </summary>
        /// <param name="equation">The equation to use.</param>
        /// <param name="timeOperation">The time operation to apply.</param>
        /// <param name="variables">The variables associated with the equation.</param>
        public void SetEquation(string equation, TimeOperation timeOperation, params ChannelInformation[] variables)
        {
            // Make sure to check if the equation has really changed, as the first set will always force a changed event
            bool hasChanged = m_timeOperation != timeOperation;

            // Check to see if the lists are equal
            if (m_variables == null || m_variables.Length != variables.Length)
            {
                hasChanged = true;
            }
            else
            {
                for (int i = 0; i < variables.Length; i++)
                {
                    if (m_variables[i] != variables[i])
                    {
                        hasChanged = true;
                        break;
                    }
                }
            }

            m_timeOperation = timeOperation;
            // The caller's array is stored by reference, not copied.
            m_variables = variables;

            if (m_equationString != equation)
            {
                m_equationString = equation;
                hasChanged = true;
            }

            if (EquationChanged != null) if (hasChanged) EquationChanged(this, new EquationEventArgs(m_equationString, variables));
        }

        /// <summary>
        /// Checks if the equation has been locked. The SetEquation
        /// function still works when it is locked.
        /// </summary>
        public bool Locked
        {
            get { return m_lockEquation; }
        }

        /// <summary>
        /// Clones this math channel, and applies the variables specified.
        /// </summary>
        /// <param name="variables">The variables to apply to the new math channel.</param>
        /// <returns>The cloned MathChannelInformation.</returns>
        public MathChannelInformation Clone(ChannelInformation[] variables)
        {
            MathChannelInformation clone = new MathChannelInformation(this.Name, this.UnitType);
            clone.SetEquation(m_equationString, m_timeOperation, variables);
            // Description is copied from the private field, so a predefined type's built-in
            // description is not copied; the clone starts as Custom anyway.
            clone.Description = m_description;
            clone.ScaleGroup = this.ScaleGroup;
            return clone;
        }
        #endregion
    }
}
