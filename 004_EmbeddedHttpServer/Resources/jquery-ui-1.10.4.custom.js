/* Placeholder: the jQuery UI 1.10.4 script served at /core/resources/jquery-ui-1.js is not shipped. */
